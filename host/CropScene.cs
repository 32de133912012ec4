/*
 * Builds the crop scene at run time under one UI root. The root holds the CropSceneController and
 * a panel with the photo texture, which is sized to the target dimensions, plus a
 * CropperController whose five handles are made in the order of Handles. Each handle gets a
 * sprite, a press collider and a PressWiring that sends presses and releases to the handle itself.
 * The scene controller and both buttons are linked before the root is activated.
 */
using UnityEngine;

/// <summary>
/// The crop scene: the photo filling the screen, the crop frame's handles (a press on a handle
/// drags it) and the back and next buttons.
/// </summary>
public static class CropScene
{
    /// <summary>
    /// This order sets each handle's index in cropper.Buttons, so Handles[i] and Buttons[i] always
    /// name the same handle.
    /// </summary>
    private static readonly CropperController.CropperButtons[] Handles =
    {
        CropperController.CropperButtons.TopLeft,
        CropperController.CropperButtons.TopRight,
        CropperController.CropperButtons.BottomLeft,
        CropperController.CropperButtons.BottomRight,
        CropperController.CropperButtons.Center
    };

    public static void Build()
    {
        GameObject root = Make.UIRoot();
        CropSceneController scene = Make.Add<CropSceneController>(root, "CropSceneController");
        scene.CropPanel = Make.Add<UIPanel>(root, "CropPanel");
        scene.PhotoTexture = Make.Add<UITexture>(scene.CropPanel.gameObject, "PhotoTexture");
        scene.PhotoTexture.SetDimensions(Constants.TargetWidth, Constants.TargetHeight);

        CropperController cropper = Make.Add<CropperController>(scene.CropPanel.gameObject, "Cropper");
        cropper.CropperRoot = Make.Child(cropper.gameObject, "CropperRoot");
        cropper.Buttons = new CropperButton[Handles.Length];
        for (int i = 0; i < Handles.Length; i++)
        {
            // The enum value is appended to the object name, so the first handle is called
            // HandleTopLeft.
            CropperButton handle = Make.Add<CropperButton>(cropper.CropperRoot, "Handle" + Handles[i]);
            handle.gameObject.AddComponent<UISprite>().spriteName = "crop_handle";
            handle.gameObject.AddComponent<BoxCollider>().size = new Vector3(80f, 80f, 1f);
            handle.CropperController = cropper;
            handle.Button = Handles[i];
            PressWiring press = handle.gameObject.AddComponent<PressWiring>();
            press.Target = handle;
            press.Press = "OnPressed";
            press.Release = "OnReleased";
            cropper.Buttons[i] = handle;
        }
        scene.CropController = cropper;

        Make.Button(root, "BtnBack", "Back", scene, "OnClick_Back");
        Make.Button(root, "BtnNext", "Next", scene, "OnClick_Next");
        Make.UISpace(root);
        root.SetActive(true);
    }
}
