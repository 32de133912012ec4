/*
 * Opens and closes a support panel by playing its tween forward or in reverse, with IsWindowOpen
 * ignoring repeated open or close clicks. Its link buttons open URLs in the browser, and two
 * dialog handlers close the loading window and report how a purchase restore turned out.
 */
using UnityEngine;
using AnimationOrTween;

public class SupportController : MonoBehaviour
{
    public UITweener VisualTween;
    public GameObject RestorePurchaseButton;

    public bool IsWindowOpen { get; private set; }
    
    void Awake()
    {
        VisualTween.ResetToBeginning();
        IsWindowOpen = false;

        // The restore button is always hidden at start because show is false; a missing button is
        // skipped.
        bool show = false;
        if(RestorePurchaseButton != null)
        {
            RestorePurchaseButton.gameObject.SetActive(show);
        }
    }

    void OnEnable()
    {

    }
    void OnDisable()
    {

    }


    public void OnClick_SupportButton()
    {
        if(IsWindowOpen == false)
        {
            IsWindowOpen = true;
            // Activates the panel before playing; closing only reverses the tween and leaves the
            // object active.
            VisualTween.gameObject.SetActive(true);
            VisualTween.PlayForward();
        }
    }

    public void OnClick_CloseSupport()
    {
        closeSupportWindow();
    }

    private void closeSupportWindow()
    {
        if (IsWindowOpen)
        {
            VisualTween.PlayReverse();
            // The flag clears at once, so a new open can start while the reverse tween is still
            // running.
            IsWindowOpen = false;       
        }
    }

    public void OnClick_Information()
    {
        Application.OpenURL("http://www.google.com");
    }
    public void OnClick_PrivacyPolicy()
    {
        Application.OpenURL("http://www.google.com");
    }
    public void OnClick_Inquiry()
    {
        Application.OpenURL("http://www.google.com");
    }
    public void OnClick_RestorePurchase()
    {   
 
    }

    void restoreTransactionsFailedEvent(string error)
    {
        // error contains the error text.
        DialogManager.CloseLoadingWindow();
        DialogManager.OpenOKDialogWindow(
            Localization.Get("Support_RestorePurchase_Fail"),
            null,
            Localization.Get("DialogWindow_Title_GenericError"));
    }

    void restoreTransactionsFinishedEvent()
    {
        // the restore process has finished.
        DialogManager.CloseLoadingWindow();
        DialogManager.OpenOKDialogWindow(
            Localization.Get("Support_RestorePurchase_Success"),
            null,
            Localization.Get("DialogWindow_Title_GenericSuccess"));
    }

}
