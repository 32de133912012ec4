/*
 * Shows a system text's title and body, then scrolls back to the top so long text starts at its
 * beginning.
 */
using UnityEngine;

public class NavMenuText : ANavMenu
{
    public UILabel TittleText;
    public UILabel TextText;
    public UIScrollView scrollView;

    public Models.SystemTextModel Data { get; set; }

    protected override void OnMenuBeginShow()
    {
        base.OnMenuBeginShow();

        TittleText.text = Data.title;
        TextText.text = Data.text;

        scrollView.ResetPosition();
    }
}
