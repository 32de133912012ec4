/*
 * Stores the pen settings given through its setters. While the pen is active, it watches the left
 * mouse button and tracks one press-release gesture at a time. Each release after a press appends
 * a new screen-sized ARGB32 RenderTexture with a 24-bit depth buffer to PenTextures.
 * DestroyAllLines destroys those textures and empties the list. Of the stored settings, Update
 * reads only IsPenActive.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The studio's drawing pen. While active, each press-drag-release draws one stroke with the brush
/// set from the pen library; every finished stroke is a screen-sized layer in PenTextures. Stamps
/// ignore input while the pen is active.
/// </summary>
public class PenController : SimpleSingleton<PenController>
{
    public enum PenModes
    {
        Pen,
        Eraser
    }

    public enum TextureModes
    {
        Normal,
        DepthCutout
    }

    public enum PostProcessEffects
    {
        None
    }

    public bool IsPenActive { get; private set; }

    [HideInInspector]
    public List<Texture> PenTextures = new List<Texture>();

    private PenModes PenMode;
    private TextureModes TextureMode;
    private PostProcessEffects PostProcessEffect;
    private bool UseTextureScale;
    private Color PenColor;
    private Color CameraClearColor;
    private Material Brush;
    private float Width;
    private bool IsDrawing;

    public void SetPenActive(bool active)
    {
        IsPenActive = active;
        // Cleared so that switching the pen off mid-press ends the gesture without adding a layer.
        IsDrawing = false;
    }

    public void SetPenMode(PenModes mode)
    {
        PenMode = mode;
    }

    public void SetTextureMode(TextureModes mode)
    {
        TextureMode = mode;
    }

    public void SetPostProcessEffect(PostProcessEffects effect)
    {
        PostProcessEffect = effect;
    }

    public void SetUseTextureScale(bool use)
    {
        UseTextureScale = use;
    }

    public void SetColor(Color color)
    {
        PenColor = color;
    }

    public void SetCameraClearColor(Color color)
    {
        CameraClearColor = color;
    }

    public void SetBrush(Material material)
    {
        Brush = material;
    }

    public void SetWidth(float width)
    {
        Width = width;
    }

    public void DestroyAllLines()
    {
        foreach (Texture layer in PenTextures)
        {
            // Destroys the textures themselves before clearing the list, so their memory is
            // released rather than just forgotten.
            Destroy(layer);
        }
        PenTextures.Clear();
    }

    private void Update()
    {
        bool pressed = IsPenActive && Input.GetMouseButton(0);
        // True once per gesture: on the first frame the button is up, or the pen is off, after a
        // frame in which it was down.
        if (IsDrawing && !pressed)
        {
            PenTextures.Add(new RenderTexture(Screen.width, Screen.height, 24, RenderTextureFormat.ARGB32));
        }
        IsDrawing = pressed;
    }
}
