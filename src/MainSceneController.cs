/*
 * Runs the title screen. It shows the version label only in debug builds and plays the top music.
 * It then starts either the camera scene or a photo pick that leads into editing. isAction blocks
 * a second start or pick while one is under way; it is cleared when a pick fails or is cancelled,
 * but stays set once a scene load begins.
 */
using UnityEngine;
using System.Collections;

public class MainSceneController : ASceneController
{
    public UILabel VersionLabel;

    private bool isAction = false;

    private void Start()
    {
        VersionLabel.text = VersionHolder.Version;
        VersionLabel.enabled = Debug.isDebugBuild;
        SoundMaster.PlayMusic(Constants.BGM_TOP, true);
    }

    public void OnTapStart()
    {
        StartCoroutine(IEGameStart());
    }

    public void OnTapEdit()
    {
        if (!isAction)
        {
            isAction = true;

            // マスクはじめる
            MonoSingleton<ScreenTransition>.GetInstance.LaunchTransition(true, 0);

            // 欲しいのはロードされたレベルじゃなくて写真のパスだ
            PhotoPickerWrapper.StartPhotoPicker(
                delegate (string picPath, string picName)
                {
                    OnPick_OK(picPath, picName);
                },
                delegate
                {
                    OnPick_Error();
                },
                delegate
                {
                    OnPick_Cancel();
                });
        }
    }

    private void OnPick_OK(string picPath, string picName)
    {
        // Hands the picked path and name to the edit launch; isAction stays set, so further taps
        // are ignored while that proceeds.
        CameraUtils.LaunchEdit(picPath, picName, false);
    }

    private void OnPick_Error()
    {
        // Lifts the mask that OnTapEdit started before showing the error, then allows another tap.
        MonoSingleton<ScreenTransition>.GetInstance.LaunchTransition(false, 0);
        DialogManager.OpenOKDialogWindow(
            Localization.Get("Error_FailedToPickPicture"),
            null,
            Localization.Get("DialogWindow_Title_GenericError")
            );
        isAction = false;
    }

    private void OnPick_Cancel()
    {
        // マスク解除
        MonoSingleton<ScreenTransition>.GetInstance.LaunchTransition(false, 0);
        isAction = false;
    }

    private IEnumerator IEGameStart()
    {
        if (!isAction)
        {
            isAction = true;

            WorldLoader.LoadLevel(Constants.Scene_Camera, true, false);

            yield break;
        }

        yield break;
    }
}
