/*
 * Shows a captured picture in a preview panel and lets the user save it to the gallery, discard it
 * or open the crop editor. Only one preview runs at a time. It freezes MultiModelManager input,
 * loads the file from disk into a texture created in Awake and tweens the panel in. HidePreview
 * plays the tween in reverse, schedules the panel's deactivation for when the tween ends and
 * unfreezes input. Saving moves the file to the gallery under a new time-based name and resets the
 * scene on success; discarding deletes the file.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Display picture preview window, this would include saving picture to gallery, and editting.
/// </summary>
public class PicPreviewController : MonoBehaviour
{
    #region Member Variables

    public UITweener VisualTweener;
    public UITweener TextureTweener;
    public AutoDisable Disabler;
    public UITexture TextureObj;

    /// <summary>
    /// The path and name are kept for the save, discard and edit buttons.
    /// </summary>
    private string CurrentPicPath = string.Empty;
    private string CurrentPicName = string.Empty;
    private Texture2D previewTexture;

    #endregion Member Variables

    #region Getters and Setters

    public bool IsPreviewing
    {
        get;
        private set;
    }

    #endregion Getters and Setters

    #region MonoBehaviour Functions

    private void Awake()
    {
        // The panel starts hidden, with its tween rewound and its object inactive.
        VisualTweener.ResetToBeginning();
        Disabler.gameObject.SetActive(false);

        // One texture is reused for every preview. LoadImageIntoTexture resizes it to the loaded
        // image, so this size matters only before the first load.
        previewTexture = new Texture2D(Constants.TargetWidth, Constants.TargetHeight);
    }

    #endregion MonoBehaviour Functions

    #region Public Functions

    public void StartPreview(string picPath, string picName)
    {
        // Ignored while a preview is open. Only HidePreview clears IsPreviewing.
        if (!IsPreviewing)
        {
            StartCoroutine(DoPreview_IE(picPath, picName));
        }
    }

    #endregion Public Functions

    #region Helper Functions

    private IEnumerator DoPreview_IE(string path, string picName)
    {
        IsPreviewing = true;
        SimpleSingleton<MultiModelManager>.GetInstance.FreezeInput(true);

        CurrentPicPath = path;
        CurrentPicName = picName;

        WWW loadTest = new WWW("file://" + path);
        yield return loadTest;

        if (loadTest.error != null)
        {
            DialogManager.OpenOKDialogWindow(Localization.Get("Error_FailedToLoadPicture"), null, Localization.Get("DialogWindow_Title_GenericError"));
            // After a load failure this unfreezes input and clears IsPreviewing, so a later
            // preview can start.
            HidePreview();
        }

        if (loadTest.error == null)
        {
            loadTest.LoadImageIntoTexture(previewTexture);
            TextureObj.mainTexture = previewTexture;

            // Cancels a pending deactivation from an earlier hide, so a preview reopened during
            // the hide tween is not switched off when that timer fires.
            Disabler.StopTimedDisable();
            Disabler.gameObject.SetActive(true);

            VisualTweener.PlayForward();

            // Rewinding first makes the texture tween restart every time.
            TextureTweener.ResetToBeginning();
            TextureTweener.PlayForward();
        }
    }

    private void HidePreview()
    {
        VisualTweener.PlayReverse();
        // Deactivation waits for the reverse tween to finish.
        Disabler.SetTimedDisable(VisualTweener.duration);
        SimpleSingleton<MultiModelManager>.GetInstance.FreezeInput(false);

        IsPreviewing = false;
    }

    private IEnumerator SavePic_IE()
    {
        // The gallery file name comes from the current time, not from the name passed to
        // StartPreview.
        string filename = CameraUtils.GetPictureName();
        // Waits for the move to finish; its outcome is then read from IsLastMoveValid.
        yield return StartCoroutine(CameraUtils.GetInstance.MoveToGallery_IE(CurrentPicPath, filename));

        // On success the preview closes and the scene resets. On failure the preview stays open,
        // so the user can retry or discard.
        if (CameraUtils.GetInstance.IsLastMoveValid)
        {
            HidePreview();
            SimpleSingleton<MultiModelManager>.GetInstance.ResetScene();
        }
        else
        {
            string errorMsg = Localization.Get("Error_FailedToSavePicture");
            DialogManager.OpenOKDialogWindow(errorMsg, null, Localization.Get("DialogWindow_Title_GenericError"));
        }
    }

    #endregion Helper Functions

    #region Event Triggers Functions

    /// <summary>
    /// Save and clear preview texture, return to camera mode.
    /// </summary>
    public void OnClick_Save()
    {
        // A second save while a move is still running is ignored.
        if (!CameraUtils.GetInstance.IsMovingToGallery)
        {
            StartCoroutine(SavePic_IE());
        }
    }

    /// <summary>
    /// Clear preview texture, return to camera mode.
    /// </summary>
    public void OnClick_Discard()
    {
        // Delete the file from app data.
        System.IO.File.Delete(CurrentPicPath);

        // Hide preview.
        HidePreview();
    }

    /// <summary>
    /// Start crop and edit process.
    /// </summary>
    public void OnClick_Edit()
    {
        // Opens the crop scene with a fade, using the stored path and name.
        CameraUtils.LaunchEdit(CurrentPicPath, CurrentPicName, true);
    }
    #endregion Event Triggers Functions
}
