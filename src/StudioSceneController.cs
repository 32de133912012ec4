/*
 * Runs the editing studio. It loads the picture under edit, lets stamps and pen lines be drawn
 * over it, and can flatten everything into the base picture or save a capture to the gallery.
 * Merging and saving both render PicCamera to an offscreen texture. A merge swaps that capture in
 * as the new base picture and destroys every element along with the history. A background
 * coroutine checks every MergeTimer seconds and asks the user to merge once stamps plus pen
 * textures reach ElementCountForMerge.
 */
using UnityEngine;
using System.Collections;

public class StudioSceneController : ASceneController
{
    /// <summary>
    /// Seconds between checks in MergeWatcher_IE.
    /// </summary>
    private const float MergeTimer = 20f;
    /// <summary>
    /// Combined count of stamps and pen textures that triggers the merge prompt; for example, 20
    /// stamps plus 10 pen textures make 30.
    /// </summary>
    private const int ElementCountForMerge = 30;

    public bool IsUIVisible { get; private set; }
    public bool IsTakingCapture { get; private set; }
    public bool IsSaving { get; private set; }

    public UITexture TextureObj;
    public Camera PicCamera;
    public GameObject ShowUIButton;
    public GameObject HideUIButton;

    public UITweener ManualTweener;
    public UITweener UIVisualTweener;

    private Texture2D PicTexture;

    protected override void Awake()
    {
        base.Awake();

        // The watcher loops forever and ends only when this component is destroyed.
        StartCoroutine(MergeWatcher_IE());

        ManualTweener.ResetToBeginning();
        ManualTweener.gameObject.SetActive(false);
    }

    private void Start()
    {
        // The UI starts hidden and tweens in once the picture has loaded, through
        // OnLoadingFinished.
        SetUIVisibility(false);
        // This base texture is owned by the scene; a merge replaces it, and OnDestroy frees it.
        PicTexture = new Texture2D(Constants.TargetWidth, Constants.TargetHeight, TextureFormat.RGB24, false);
        CameraUtils.LoadPicture(PicTexture, TextureObj, SimpleSingleton<PictureData>.GetInstance.PathToEditPic, delegate { OnLoadingFinished(); }, delegate { OnError_ClickOK(); });
    }

    private IEnumerator WaitWorldLoader_IE()
    {
        MonoSingleton<ScreenTransition>.GetInstance.OpenLoadingWindow(Localization.Get("Studio_DataLoad"));

        while (!MonoSingleton<WorldLoader>.GetInstance.IsReady)
        {
            yield return 0;
        }
        MonoSingleton<ScreenTransition>.GetInstance.CloseLoadingWindow();
    }

    private void OnDestroy()
    {
        if (TextureObj != null)
        {
            TextureObj.mainTexture = null;
        }

        if (PicTexture != null)
        {
            UnityEngine.Object.Destroy(PicTexture);
        }
    }

    private void OnLoadingFinished()
    {
        SetUIVisibility(true);
    }

    public void OnError_ClickOK()
    {
        OnClick_Back();
    }

    public void OnClick_Back()
    {
        WorldLoader.LoadPrevLevel(false);
    }

    public void OnClick_Save()
    {
        // IsSaving stays set until SaveToFile_IE ends, so repeated taps do not start a second
        // save.
        if (!IsSaving)
        {
            StartCoroutine(SaveToFile_IE());
        }
    }

    private void onAskForMergeValidate()
    {
        StartCoroutine(Merge_IE());
    }

    public void OnClick_MergeButton()
    {
        askMerge(Localization.Get("Studio_MergeDialog"));
    }

    private void askMerge(string message)
    {
        DialogManager.OpenYesNoDialogWindow(message, onAskForMergeValidate, null, Localization.Get("DialogWindow_Title_GenericMessage"));
    }

    private IEnumerator MergeWatcher_IE()
    {
        for (;;)
        {
            yield return new WaitForSeconds(MergeTimer);

            // レイヤービューの時はキャプチャしないように（walkaround用）
            while(SimpleSingleton<LibraryController>.GetInstance.CurrentLibrary != LibraryController.Libraries.None)
            {
                // Waits frame by frame while any library view is open.
                yield return 0;
            }

            // 操作中はキャプチャしないように
            while (DialogManager.IsOpen() || Input.GetMouseButton(0))
            {
                // Waits in one-second steps while a dialog is open or the pointer is held down.
                yield return new WaitForSeconds(1f);
            }
            
            // AskMergeのダイアログ開いてるときはキャプチャしないように (is open だとダイアログちょっと消えたアニメーション中なので別の判定)
            if (!Input.GetMouseButton(0))
            {
                // Checks the count only when the pointer is not held down; the count sums stamps
                // and pen textures.
                int elementCount = SimpleSingleton<StudioStampManager>.GetInstance.Stamps.Count + SimpleSingleton<PenController>.GetInstance.PenTextures.Count;
                if (elementCount >= ElementCountForMerge)
                {
                    SimpleSingleton<StudioStampManager>.GetInstance.CancelSelect();

                    askMerge(Localization.Get("Studio_MergeWarningDialog") + "\n" + Localization.Get("Studio_MergeDialog"));

                    // Waits one second, then until no dialog is open, so the next timer period
                    // begins only after the prompt is answered.
                    yield return new WaitForSeconds(1f);
                    while (DialogManager.IsOpen())
                    {
                        yield return 0;
                    }
                }
            }
        }
    }

    private Texture2D ReadPixelToTexture()
    {
        // Collider visuals are hidden first so they do not appear in the capture.
        SimpleSingleton<StudioStampManager>.GetInstance.HidesAllColliderVisuals();

        float w = NGUITools.screenSize.x * 1f;
        float h = NGUITools.screenSize.y * 1f;
        RenderTexture rt = new RenderTexture(Mathf.FloorToInt(w), Mathf.FloorToInt(h), 24, RenderTextureFormat.ARGB32);

        PicCamera.targetTexture = rt;
        // The camera's rect and aspect are saved, set to fill the render texture for one render,
        // and then restored, so the on-screen view is left as it was.
        Rect prevRect = PicCamera.rect;
        float prevAspect = PicCamera.aspect;
        PicCamera.rect = new Rect(0f, 0f, 1f, 1f);
        PicCamera.aspect = (float)rt.width / (float)rt.height;
        PicCamera.Render();
        PicCamera.targetTexture = null;
        PicCamera.rect = prevRect;
        PicCamera.aspect = prevAspect;

        // ReadPixels copies from RenderTexture.active, so rt is made active, copied into a new
        // RGB24 texture, then deactivated and destroyed; the caller owns the returned texture.
        RenderTexture.active = rt;
        Texture2D capTex = new Texture2D(rt.width, rt.height, TextureFormat.RGB24, false);
        capTex.ReadPixels(new Rect(0, 0, rt.width, rt.height), 0, 0);
        capTex.filterMode = FilterMode.Bilinear;
        capTex.Apply();
        RenderTexture.active = null;
        UnityEngine.Object.Destroy(rt);

        return capTex;
    }

    private IEnumerator Merge_IE()
    {
        // The selection is cleared first so its handles are not merged into the picture.
        SimpleSingleton<StudioStampManager>.GetInstance.CancelSelect();
        yield return new WaitForEndOfFrame();
        var tex = ReadPixelToTexture();

        if (PicTexture != null)
        {
            // The old base texture is detached and destroyed before the capture takes its place.
            UnityEngine.Object.Destroy(PicTexture);
            PicTexture = null;
            TextureObj.mainTexture = null;
        }
        PicTexture = tex;
        TextureObj.mainTexture = PicTexture;
        // The capture already holds exactly what was on screen, so the whole texture is shown with
        // UV rect 0,0,1,1.
        CameraUtils.DoVirtualCrop(TextureObj, new Rect(0, 0, 1f, 1f));
        CameraUtils.ResizeTexture(PicTexture, TextureObj);
        TextureObj.SetAnchor(TextureObj.bottomAnchor.target.gameObject, 0, 0, 0, 0);
        TextureObj.ResetAnchors();

        TextureStamp stampController = TextureObj.GetComponentInParent<TextureStamp>();
        if (stampController != null)
        {
            // The picture's transforms are reset to identity, because any move, scale or rotation
            // is now baked into the capture and would otherwise be applied twice.
            stampController.TargetTransform.localPosition = Vector3.zero;
            stampController.TargetTransform.localScale = Vector3.one;
            stampController.TargetTransform.localRotation = Quaternion.identity;
            stampController.StampTransform.localPosition = Vector3.zero;
            stampController.StampTransform.localScale = Vector3.one;
            stampController.StampTransform.localRotation = Quaternion.identity;
        }

        // Elements are removed because they are now part of the base picture; DestroyAllElements
        // also clears the history.
        DestroyAllElements();
        SimpleSingleton<LibraryController>.GetInstance.DisableAllLibraries();
    }

    public void DestroyAllElements()
    {
        (SimpleSingleton<LibraryController>.GetInstance.FrameLibraryHolder as StudioFrameLibrary).ResetFrameTexture();
        SimpleSingleton<PenController>.GetInstance.DestroyAllLines();
        SimpleSingleton<StudioStampManager>.GetInstance.DestroyAllStamps();
        SimpleSingleton<HistoryController>.GetInstance.ClearHistory();
        SimpleSingleton<StudioStampManager>.GetInstance.ResetDepth();
        // Runs a collection after stamps, lines and history have been freed.
        System.GC.Collect();
    }

    public void OnClick_Reset()
    {
        // Elements are destroyed only if the user answers Yes.
        DialogManager.OpenYesNoDialogWindow(
            Localization.Get("Studio_ResetDialog"),
            DestroyAllElements,
            null,
            Localization.Get("DialogWindow_Title_GenericMessage")
            );
    }

    public void OnClick_Back_ToCheck()
    {
        DialogManager.OpenYesNoDialogWindow(
            Localization.Get("Studio_Back_Message"),
            delegate { OnClick_Back(); },
            null,
            Localization.Get("Studio_Back_Check")
            );
    }

    private IEnumerator SaveToFile_IE()
    {
        IsSaving = true;
        SimpleSingleton<StudioStampManager>.GetInstance.CancelSelect();
        yield return new WaitForEndOfFrame();
        var tex = ReadPixelToTexture();

        // The capture is encoded as JPG and freed at once; only the bytes are kept.
        byte[] bytes = tex.EncodeToJPG();
        UnityEngine.Object.Destroy(tex);

        string picName = CameraUtils.GetPictureName();
        string picPath = CameraUtils.GetPicturePath(picName);

        // The file is written to the picture path first; then MoveToGallery_IE runs, and
        // IsLastMoveValid chooses between the success and error dialogs.
        System.IO.File.WriteAllBytes(picPath, bytes);

        DialogManager.OpenLoadingWindow();
        yield return StartCoroutine(SimpleSingleton<CameraUtils>.GetInstance.MoveToGallery_IE(picPath, picName));
        DialogManager.CloseLoadingWindow();

        if (SimpleSingleton<CameraUtils>.GetInstance.IsLastMoveValid)
        {
            DialogManager.OpenOKDialogWindow(
                    Localization.Get("Studio_PNGSaved"),
                    null,
                    Localization.Get("DialogWindow_Title_GenericSuccess")
                    );
        }
        else
        {
            string errorMsg = Localization.Get("Error_FailedToSavePicture");
            DialogManager.OpenOKDialogWindow(
                errorMsg,
                null,
                Localization.Get("DialogWindow_Title_GenericError")
                );
        }

        IsSaving = false;
        yield break;
    }

    private void SetUIVisibility(bool visible)
    {
        IsUIVisible = visible;
        // The show and hide buttons swap, so only the opposite action is offered; the tween plays
        // forward to show the UI and in reverse to hide it.
        if (IsUIVisible)
        {
            ShowUIButton.gameObject.SetActive(false);
            HideUIButton.gameObject.SetActive(true);
            UIVisualTweener.PlayForward();
        }
        else
        {
            ShowUIButton.gameObject.SetActive(true);
            HideUIButton.gameObject.SetActive(false);
            UIVisualTweener.PlayReverse();
        }
    }

    public void OnClick_SwitchUIVisibility()
    {
        SetUIVisibility(!IsUIVisible);
    }

    public void OnClick_Manual()
    {
        ManualTweener.gameObject.SetActive(true);
        // Cancels any disable still pending from an earlier close; unlike the camera scene, input
        // is not frozen here.
        ManualTweener.GetComponent<AutoDisable>().StopTimedDisable();
        ManualTweener.PlayForward();
    }

    public void OnClick_CloseManual()
    {
        ManualTweener.PlayReverse();
        // The overlay is switched off after the reverse tween's duration, so the fade-out can
        // finish.
        ManualTweener.GetComponent<AutoDisable>().SetTimedDisable(ManualTweener.duration);
    }
}
