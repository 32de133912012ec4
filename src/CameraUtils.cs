using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Utility functions for the AR camera feature.
/// </summary>
public class CameraUtils : SimpleSingleton<CameraUtils>
{
    #region Constants

    public const float MaxCaptureTime = 3.0f;
    public const int SuperSizeFactor = 1;

    #endregion Constants

    #region Getters and Setters

    public bool IsMovingToGallery
    {
        get;
        private set;
    }

    public bool IsTakingCapture
    {
        get;
        private set;
    }

    public bool IsLastCaptureValid
    {
        get;
        private set;
    }

    public bool IsLastMoveValid
    {
        get;
        private set;
    }

    #endregion Getters and Setters

    #region Public Methods

    /// <summary>
    /// Generate a path using the save location and the char's name.
    /// This path would be used to save the screenshot of played character
    /// </summary>
    /// <returns></returns>
    public static string GetPictureName()
    {
        string screenShotNameFormat = "{0}_{1:yyyy-MM-dd_HH-mm-ss}.jpg";
        return string.Format(screenShotNameFormat, "Maruko", DateTime.Now);
    }

    public static string GetPicturePath(string pictureName)
    {
        // 在Android上保存路径："/mnt/sdcard/Android/data/包名/files/PicName"
        // 在IOS上保存路径："/var/mobile/Containers/Data/Application/应用程序的ID/Documents/PicName"
        return System.IO.Path.Combine(Application.persistentDataPath, pictureName);
    }

    public IEnumerator TakeCapture_IE(string path, string screenName)
    {
        IsTakingCapture = true;

        // ReadPixels only sees the finished frame after rendering completes, so the capture must
        // wait for end of frame before reading the back buffer.
        yield return new WaitForEndOfFrame();

        // Any earlier file at this path is removed first, so the existence check below can only
        // succeed for the file written by this capture.
        if (System.IO.File.Exists(path))
        {
            System.IO.File.Delete(path);
        }

        // The buffer is sized to the full screen at capture time, so the file's resolution follows
        // the device resolution. With no mipmaps it holds exactly one screen of pixels.
        Texture2D tex = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
        tex.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        tex.Apply();

        byte[] bytes = tex.EncodeToJPG();
        System.IO.File.WriteAllBytes(path, bytes);
        // The encoded bytes are already on disk, so the texture is destroyed at once rather than
        // left for the garbage collector.
        Destroy(tex);

        // This polls for up to MaxCaptureTime seconds, checking once per frame. If the file never
        // appears, IsLastCaptureValid stays false.
        float timer = 0.0f;
        IsLastCaptureValid = false;
        while (timer < MaxCaptureTime)
        {
            timer += Time.deltaTime;

            if (System.IO.File.Exists(path))
            {
                IsLastCaptureValid = true;
                break;
            }
            yield return null;
        }

        // IsTakingCapture stays true across every frame of the wait, so callers can poll it to
        // tell when the result flags are final.
        IsTakingCapture = false;
    }

    public IEnumerator MoveToGallery_IE(string path, string screenName)
    {
        IsMovingToGallery = true;
        bool result = true;

        // Delay to next frame to display other OPs.
        yield return null;

        // The gallery entry is placed under the "Maruko/" folder, using the same name prefix as
        // GetPictureName.
        result = ToolPluginBridge.MoveFileToGallery(path, "Maruko/" + screenName);

        // IsLastMoveValid is only meaningful after IsMovingToGallery has gone back to false.
        IsLastMoveValid = result;

        IsMovingToGallery = false;
    }

    /// <summary>
    /// Launch edit screen of a captured picture.
    /// </summary>
    /// <param name="picPath"></param>
    /// <param name="picName"></param>
    /// <param name="useFade"></param>
    public static void LaunchEdit(string picPath, string picName, bool useFade)
    {
        SimpleSingleton<PictureData>.GetInstance.PathToEditPic = picPath;
        SimpleSingleton<PictureData>.GetInstance.NameOfEditPic = picName;
        WorldLoader.LoadLevel(Constants.Scene_Crop, false, useFade);
    }

    public static void DoVirtualCrop(UITexture target, Rect cropRect)
    {
        // The crop rect is in normalised UV units (0..1). For example, a 0.5 x 0.5 rect on an 800
        // x 600 texture gives 400 x 300.
        target.height = Mathf.RoundToInt((target.height * cropRect.height));
        target.width = Mathf.RoundToInt((target.width * cropRect.width));
        target.uvRect = cropRect;
    }

    /// <summary>
    /// Resize the target's length and width based on the size of the image.
    /// I.E. 2:1 image would result with target that is 2x more wide than tall.
    /// </summary>
    /// <param name="picTexture"></param>
    /// <param name="textureObj"></param>
    public static void ResizeTexture(Texture2D picTexture, UITexture textureObj)
    {
        float baseWidth = textureObj.width;
        float baseHeight = textureObj.height;
        float baseAspect = baseWidth / baseHeight;
        // The cast to float avoids integer division. For example, 1280 x 720 gives about 1.78.
        float imageAspect = picTexture.width / (float)picTexture.height;

        // Pillar-box if aspect ratio of image is smaller than the base Aspect Ratio
        if (imageAspect < baseAspect)
        {
            textureObj.height = Mathf.RoundToInt(baseHeight);
            // The division here equals baseHeight * imageAspect. For example, a base of 720 with
            // an image aspect of 0.5 gives a width of 360.
            textureObj.width = Mathf.RoundToInt(baseHeight / (picTexture.height / (float)picTexture.width));
        }
        // Letterbox if aspect ratio of image is larger than the base Aspect Ratio
        else
        {
            textureObj.width = Mathf.RoundToInt(baseWidth);
            // The division here equals baseWidth / imageAspect. For example, a base of 1280 with
            // an image aspect of 2 gives a height of 640.
            textureObj.height = Mathf.RoundToInt(baseWidth / (picTexture.width / (float)picTexture.height));
        }
    }

    public static void LoadPicture(Texture2D picTexture, UITexture textureObj, string picPath, Action OnLoadFinished, Action OnError_ClickOK)
    {
        SimpleSingleton<CameraUtils>.GetInstance.StartCoroutine
        (
            SimpleSingleton<CameraUtils>.GetInstance.LoadPicture_IE(picTexture, textureObj, picPath, OnLoadFinished, OnError_ClickOK)
        );
    }

    /// <summary>
    /// Load a picture onto texture. Transform target width and height to match the input picture's aspect ratio.
    /// </summary>
    /// <param name="picTexture"></param>
    /// <param name="textureObj"></param>
    /// <param name="picPath"></param>
    /// <param name="OnLoadFinished"></param>
    /// <returns></returns>
    private IEnumerator LoadPicture_IE(Texture2D picTexture, UITexture textureObj, string picPath, Action OnLoadFinished, Action OnError_ClickOK)
    {
        // The loading lock is held until the end of this method. Every path through the method
        // reaches the release at the bottom.
        MonoSingleton<WorldLoader>.GetInstance.AddLoadingLock(this);

        // When the path is null or empty, nothing is loaded, but the crop and the callback below
        // still run.
        if (!string.IsNullOrEmpty(picPath))
        {
            WWW pic = new WWW("file://" + picPath);
            yield return pic;

            if (pic.error != null)
            {
                DialogManager.CloseAllWindow();
                DialogManager.OpenOKDialogWindow(Localization.Get("Error_FailedToLoadPicture"), OnError_ClickOK, Localization.Get("DialogWindow_Title_GenericError"));
            }
            else
            {
                pic.LoadImageIntoTexture(picTexture);

                ResizeTexture(picTexture, textureObj);

                textureObj.mainTexture = picTexture;
            }
        }

        // The crop runs even when loading failed, so it is applied to whatever texture and size
        // the widget already had.
        DoVirtualCrop(textureObj, SimpleSingleton<PictureData>.GetInstance.CropRect);

        // OnLoadFinished is invoked on both success and error, so it must not assume the picture
        // loaded.
        if (OnLoadFinished != null)
        {
            OnLoadFinished();
        }

        MonoSingleton<WorldLoader>.GetInstance.ReleaseLoadingLock(this);
    }

    #endregion Public Methods
}
