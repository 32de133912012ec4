/*
 * Shows and hides a loading window by playing its tween forward to open and in reverse to close;
 * Awake resets the tween and hides the window so it starts closed.
 */
using UnityEngine;

using AnimationOrTween;

public class ScreenTransitionUI : MonoBehaviour
{
    public UITweener LoadingWindowTweener;
    public UILabel LoadingWindowTitleLabel;

    void Awake()
    {
        LoadingWindowTweener.ResetToBeginning();
        LoadingWindowTweener.gameObject.SetActive(false);
    }

    public void OpenLoadingWindow()
    {
        OpenLoadingWindow(string.Empty);
    }
    public void OpenLoadingWindow(string title)
    {
        LoadingWindowTweener.gameObject.SetActive(true);
        LoadingWindowTitleLabel.text = title;
        LoadingWindowTweener.PlayForward();
    }

    public void CloseLoadingWindow()
    {
        CloseLoadingWindow(false);
    }
    public void CloseLoadingWindow(bool immediate)
    {
        // An immediate close resets the tween to its start and deactivates the window at once
        // instead of animating it out.
        if(immediate)
        {
            LoadingWindowTweener.PlayForward();
            LoadingWindowTweener.ResetToBeginning();
            LoadingWindowTweener.gameObject.SetActive(false);
        }
        else
        {
            LoadingWindowTweener.PlayReverse();
        }
        
    }
}
