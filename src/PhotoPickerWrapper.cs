using UnityEngine;
using System.Collections;

public class PhotoPickerWrapper : SimpleSingleton<PhotoPickerWrapper> {

    public enum PhotoPickerStatus {
        Error = -1,
        OK = 0,
        StandBy = 1,
        Running = 2,
        Canceled = 3,
    }

    public bool IsPicking {
        get;
        private set;
    }

    public static PhotoPickerStatus GetPickerStatus()
    {
        int statusNum = 0;

#if UNITY_IPHONE

#elif UNITY_ANDROID
        statusNum = ToolPluginBridge.GetImagePickerStatus();
#endif

        return (PhotoPickerStatus)statusNum;
    }

    public static string GetPickedPath()
    {
        // 何も取得できなかった場合の戻り値
        string pickResult = string.Empty;

#if UNITY_IPHONE

#elif UNITY_ANDROID
        // Androidの時の処理
        pickResult = ToolPluginBridge.GetPickedImagePath();
#endif

        return pickResult;
    }

    public static void StartPhotoPicker(System.Action<string, string> OnPick_OK, System.Action OnPick_Error, System.Action OnPick_Cancel)
    {
        SimpleSingleton<PhotoPickerWrapper>.GetInstance.startPhotoPicker(OnPick_OK, OnPick_Error, OnPick_Cancel);
    }

    private void startPhotoPicker(System.Action<string, string> OnPick_OK, System.Action OnPick_Error, System.Action OnPick_Cancel)
    {
        if ( IsPicking )	return;

        string picName = "TMP_PIC.jpg";
        string picPath = CameraUtils.GetPicturePath(picName);
        ToolPluginBridge.StartImagePicker( picPath );
        StartCoroutine( WaitPickerEnd_IE( OnPick_OK, OnPick_Error, OnPick_Cancel, picName) );
    }

    private IEnumerator WaitPickerEnd_IE(System.Action<string, string> OnPick_OK , System.Action OnPick_Error, System.Action OnPick_Cancel , string picName)
    {
        IsPicking = true;
        yield return 0;	//ピッカーアプリへの遷移待ち

        PhotoPickerStatus pickerStatus = GetPickerStatus();
        while( pickerStatus == PhotoPickerStatus.Running || pickerStatus == PhotoPickerStatus.StandBy )
        {
            yield return 0;
            pickerStatus = GetPickerStatus();
        }

        if ( pickerStatus == PhotoPickerStatus.Canceled )
        {
            if ( OnPick_Cancel != null ) OnPick_Cancel();
        }else if ( pickerStatus == PhotoPickerStatus.Error )
        {
            if ( OnPick_Error != null ) OnPick_Error();
        }else if ( pickerStatus == PhotoPickerStatus.OK )
        {
            string pathResult = GetPickedPath();
            if ( !string.IsNullOrEmpty(pathResult) )
            {
                if ( OnPick_OK != null ) OnPick_OK( pathResult , picName);
            }else{
                if ( OnPick_Error != null ) OnPick_Error();
            }
        }
        IsPicking = false;

    }


}
