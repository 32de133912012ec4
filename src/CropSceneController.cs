/*
 * Loads the picture chosen for editing into a texture and shows a cropper over it. On Next, it
 * stores the cropper's UV rectangle in PictureData and opens the studio scene. A loading window
 * covers the load, and a load error sends the user back to the previous scene.
 */
using UnityEngine;
using System.Collections;

public class CropSceneController : ASceneController
{
    public UIPanel CropPanel;
    public CropperController CropController;
    public UITexture PhotoTexture;

    private Texture2D PicTexture;

    protected override void Awake()
    {
        base.Awake();
        // The cropper stays hidden until OnLoadFinished has reset it to the loaded picture.
        CropController.SetCropperVisible(false);
    }

    private void Start ()
    {
        ResetCropRect();
        StartCoroutine(WaitForUpdate_IE());
    }

    private IEnumerator WaitForUpdate_IE()
    {
        // 写真読み込んでる間に真っ暗になるの嫌なので…
        yield return new WaitForFixedUpdate();

        DialogManager.OpenLoadingWindow();
        // The scene owns this texture at the target size; OnDestroy frees it.
        PicTexture = new Texture2D(Constants.TargetWidth, Constants.TargetHeight, TextureFormat.RGB24, false);
        CameraUtils.LoadPicture(PicTexture, PhotoTexture, SimpleSingleton<PictureData>.GetInstance.PathToEditPic, delegate { OnLoadFinished(); }, delegate { OnError_ClickOK(); });
    }

    private void OnDestroy()
    {
        if (PhotoTexture != null)
        {
            // The widget is detached from the texture before the texture is destroyed, so it holds
            // no reference to a destroyed object.
            PhotoTexture.mainTexture = null;
        }

        if (PicTexture != null)
        {
            UnityEngine.Object.Destroy(PicTexture);
        }
    }

    private void OnLoadFinished()
    {
        CropController.ResetCrop();
        CropController.SetCropperVisible(true);
        DialogManager.CloseLoadingWindow();
    }

    private void ResetCropRect()
    {
        SimpleSingleton<PictureData>.GetInstance.ResetCrop();
    }

    public void OnError_ClickOK()
    {
        OnClick_Back();
    }

    public void OnClick_Back()
    {
        WorldLoader.LoadPrevLevel(true);
    }

    public void OnClick_Next()
    {
        CropController.SetCropperVisible(false);
        Rect cropRect = CropController.GetUVRect;

        // The crop is applied to the on-screen texture and the same rectangle is saved, so the
        // studio scene can read it from PictureData.
        CameraUtils.DoVirtualCrop(PhotoTexture, cropRect);

        SimpleSingleton<PictureData>.GetInstance.CropRect = cropRect;

        WorldLoader.LoadLevel(Constants.Scene_Studio);
    }
}
