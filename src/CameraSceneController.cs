/*
 * Prepares the camera scene. It keeps the screen awake and clears picture edit info. Only when
 * arriving from the main scene does it show an intro mask, whose tweens and sound play once the
 * world loader reports ready. It also opens and closes a manual overlay and freezes model input
 * while that overlay is up.
 */
using UnityEngine;
using System.Collections;

public class CameraSceneController : ASceneController
{
    public GameObject FGIntroMask;
    public UITweener[] FGIntroMaskTweeners;
    public TweenAlpha ManualTweener;
    public bool EDITOR_SkipIntro = true;

    protected override void Awake()
    {
        base.Awake();
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        SimpleSingleton<PictureData>.GetInstance.ResetEditPicInfos();

        // The mask is enabled only when coming from the main scene; because LaunchIntro checks
        // activeSelf, other entry paths play no intro tween or sound.
        if (FGIntroMask != null && WorldLoader.PrevScene == Constants.Scene_Main)
        {
            FGIntroMask.gameObject.SetActive(true);
        }

        ManualTweener.ResetToBeginning();
        ManualTweener.gameObject.SetActive(false);
        StartCoroutine(WaitForWorldLoader_IE());
    }

    private void OnDestroy()
    {
        Screen.sleepTimeout = SleepTimeout.SystemSetting;
    }

    private void LaunchIntro()
    {
        if (FGIntroMask != null && FGIntroMask.activeSelf)
        {
            foreach (UITweener tweener in FGIntroMaskTweeners)
            {
                if (tweener != null)
                {
                    tweener.PlayForward();
                }
            }
            SoundMaster.PlaySound(Constants.SE_CameraSceneIntro);
        }
    }

    private IEnumerator WaitForWorldLoader_IE()
    {
        // なぜかスクリーントランジション中に即ロード呼ぶと無限ロードしちゃうので待つよ
        yield return 0;

        while (!MonoSingleton<WorldLoader>.GetInstance.IsReady)
        {
            yield return 0;
        }

        LaunchIntro();
    }

    public void OnClick_Manual()
    {
        SimpleSingleton<MultiModelManager>.GetInstance.FreezeInput(true);
        ManualTweener.gameObject.SetActive(true);
        // Cancels a disable still pending from an earlier close, so reopening during the fade-out
        // is not hidden when the old timer fires.
        ManualTweener.GetComponent<AutoDisable>().StopTimedDisable();
        ManualTweener.PlayForward();
    }

    public void OnClick_CloseManual()
    {
        ManualTweener.PlayReverse();
        // The overlay is switched off only after the reverse tween's duration, so the fade-out can
        // finish; input is unfrozen at once.
        ManualTweener.GetComponent<AutoDisable>().SetTimedDisable(ManualTweener.duration);
        SimpleSingleton<MultiModelManager>.GetInstance.FreezeInput(false);
    }
}
