/*
 * Keeps a crop rectangle in 0..1 coordinates and lets the user reshape it with handle objects that
 * report presses back through OnPressed and OnReleased. A press records which handle was pressed,
 * along with the starting rectangle and pointer position. While a handle is held, each Update
 * rebuilds the rectangle from that start plus the pointer's total movement. It then clamps the
 * result to the unit square and MinSize, and moves every handle to match. ResetCrop restores the
 * full rectangle and places the handles.
 */
using UnityEngine;

/// <summary>
/// The crop frame over the photo, which fills the screen. Dragging a corner handle moves that
/// corner, dragging the centre handle moves the whole frame; GetUVRect is the frame in the photo's
/// UV space (0..1, origin bottom-left).
/// </summary>
public class CropperController : MonoBehaviour
{
    public enum CropperButtons
    {
        None,
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight,
        Center
    }

    /// <summary>
    /// Smallest frame side, as a share of the photo.
    /// </summary>
    public const float MinSize = 0.1f;

    public GameObject CropperRoot;
    public CropperButton[] Buttons;

    private Rect CropRect = new Rect(0f, 0f, 1f, 1f);
    private CropperButtons DraggedButton = CropperButtons.None;
    private Rect DragStartRect;
    private Vector3 DragStartPosition;

    public Rect GetUVRect
    {
        get { return CropRect; }
    }

    public void SetCropperVisible(bool visible)
    {
        CropperRoot.SetActive(visible);
    }

    public void ResetCrop()
    {
        CropRect = new Rect(0f, 0f, 1f, 1f);
        PlaceButtons();
    }

    public void OnPressed(CropperButton button)
    {
        DraggedButton = button.Button;
        DragStartRect = CropRect;
        DragStartPosition = Input.mousePosition;
    }

    /// <summary>
    /// Any release ends the drag, whichever handle reports it.
    /// </summary>
    public void OnReleased(CropperButton button)
    {
        DraggedButton = CropperButtons.None;
    }

    private void Update()
    {
        if (DraggedButton == CropperButtons.None)
        {
            return;
        }

        // Movement is the total since the press, as a share of the screen, and it is applied to
        // DragStartRect rather than to the current rect, so clamping in earlier frames leaves no
        // drift. For example, with Screen.width 1000, a 250 pixel drag to the right gives dx 0.25.
        float dx = (Input.mousePosition.x - DragStartPosition.x) / Screen.width;
        float dy = (Input.mousePosition.y - DragStartPosition.y) / Screen.height;
        float left = DragStartRect.x;
        float bottom = DragStartRect.y;
        float right = DragStartRect.x + DragStartRect.width;
        float top = DragStartRect.y + DragStartRect.height;

        switch (DraggedButton)
        {
            case CropperButtons.Center:
                // The shift is clamped so that no edge leaves 0..1 and the size stays fixed. For
                // example, with left 0.2, right 0.7 and dx 0.5, dx clamps to 1 - 0.7 = 0.3, giving
                // left 0.5 and right 1.0.
                dx = Mathf.Clamp(dx, -left, 1f - right);
                dy = Mathf.Clamp(dy, -bottom, 1f - top);
                left += dx;
                right += dx;
                bottom += dy;
                top += dy;
                break;
            case CropperButtons.TopLeft:
                // A corner moves only its own two edges, each kept inside 0..1 and at least
                // MinSize from the opposite edge. For example, with left 0.2, right 0.7 and dx
                // 0.6, left would be 0.8 but clamps to 0.7 - 0.1 = 0.6.
                left = Mathf.Clamp(left + dx, 0f, right - MinSize);
                top = Mathf.Clamp(top + dy, bottom + MinSize, 1f);
                break;
            case CropperButtons.TopRight:
                right = Mathf.Clamp(right + dx, left + MinSize, 1f);
                top = Mathf.Clamp(top + dy, bottom + MinSize, 1f);
                break;
            case CropperButtons.BottomLeft:
                left = Mathf.Clamp(left + dx, 0f, right - MinSize);
                bottom = Mathf.Clamp(bottom + dy, 0f, top - MinSize);
                break;
            case CropperButtons.BottomRight:
                right = Mathf.Clamp(right + dx, left + MinSize, 1f);
                bottom = Mathf.Clamp(bottom + dy, 0f, top - MinSize);
                break;
        }

        CropRect = new Rect(left, bottom, right - left, top - bottom);
        PlaceButtons();
    }

    /// <summary>
    /// Puts each handle on its corner (or the centre) of the frame, in the UI's 1280x720 units
    /// around the screen centre.
    /// </summary>
    private void PlaceButtons()
    {
        foreach (CropperButton button in Buttons)
        {
            // Starts at the rectangle's middle, which is where Center, and any handle set to None,
            // stays.
            float u = CropRect.x + CropRect.width * 0.5f;
            float v = CropRect.y + CropRect.height * 0.5f;
            switch (button.Button)
            {
                case CropperButtons.TopLeft:
                    u = CropRect.x;
                    v = CropRect.y + CropRect.height;
                    break;
                case CropperButtons.TopRight:
                    u = CropRect.x + CropRect.width;
                    v = CropRect.y + CropRect.height;
                    break;
                case CropperButtons.BottomLeft:
                    u = CropRect.x;
                    v = CropRect.y;
                    break;
                case CropperButtons.BottomRight:
                    u = CropRect.x + CropRect.width;
                    v = CropRect.y;
                    break;
            }
            // Shifts 0..1 to a range centred on zero: u 0 gives -0.5 * Constants.TargetWidth, u
            // 0.5 gives 0, and u 1 gives +0.5 * Constants.TargetWidth.
            button.transform.localPosition = new Vector3((u - 0.5f) * Constants.TargetWidth, (v - 0.5f) * Constants.TargetHeight, 0f);
        }
    }
}
