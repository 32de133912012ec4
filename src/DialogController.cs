using System;
using UnityEngine;

/// <summary>
/// The dialog UI driven by DialogManager: a loading window, OK and Yes/No dialogs that call back
/// when closed by their buttons, a custom window holding a clone of a prefab, and a tips window.
/// Every window starts hidden.
/// </summary>
public class DialogController : MonoBehaviour
{
    public GameObject LoadingWindow;
    public UILabel LoadingLabel;

    public GameObject OKWindow;
    public UILabel OKTitleLabel;
    public UILabel OKTextLabel;
    public UILabel OKButtonLabel;

    public GameObject YesNoWindow;
    public UILabel YesNoTitleLabel;
    public UILabel YesNoTextLabel;
    public UILabel YesButtonLabel;
    public UILabel NoButtonLabel;

    public GameObject CustomWindow;
    public UILabel CustomTitleLabel;
    public GameObject CustomContentParent;

    public GameObject TipsWindow;

    private Action OnPressedOK;
    private Action OnPressedYes;
    private Action OnPressedNo;
    private GameObject CustomContent;

    public bool IsOpen
    {
        get { return LoadingWindow.activeSelf || OKWindow.activeSelf || YesNoWindow.activeSelf || CustomWindow.activeSelf || TipsWindow.activeSelf; }
    }

    public void OpenLoadingWindow(string message)
    {
        LoadingLabel.text = message;
        LoadingWindow.SetActive(true);
    }

    public void CloseLoadingWindow()
    {
        LoadingWindow.SetActive(false);
    }

    public void OpenOKDialogWindow(string textContent, Action onPressedOK, string okButtonText, string title)
    {
        OKTextLabel.text = textContent;
        OKButtonLabel.text = okButtonText;
        OKTitleLabel.text = title;
        OnPressedOK = onPressedOK;
        OKWindow.SetActive(true);
    }

    public void OpenYesNoDialogWindow(string textContent, Action onPressedYes, Action onPressedNo, string yesButtonText, string noButtonText, string title)
    {
        YesNoTextLabel.text = textContent;
        YesButtonLabel.text = yesButtonText;
        NoButtonLabel.text = noButtonText;
        YesNoTitleLabel.text = title;
        OnPressedYes = onPressedYes;
        OnPressedNo = onPressedNo;
        YesNoWindow.SetActive(true);
    }

    /// <summary>
    /// Shows a clone of the prefab in the custom window, replacing the previous content.
    /// </summary>
    public void OpenCustomWindow(string title, GameObject prefab)
    {
        DestroyCustomContent();
        CustomTitleLabel.text = title;
        CustomContent = NGUITools.AddChild(CustomContentParent, prefab);
        CustomWindow.SetActive(true);
    }

    public void OpenTipsWindow()
    {
        TipsWindow.SetActive(true);
    }

    public void CloseTipsWindow()
    {
        TipsWindow.SetActive(false);
    }

    /// <summary>
    /// Hides every window without calling any callback.
    /// </summary>
    public void CloseAllWindow()
    {
        LoadingWindow.SetActive(false);
        OKWindow.SetActive(false);
        YesNoWindow.SetActive(false);
        TipsWindow.SetActive(false);
        OnClick_CloseCustom();
        OnPressedOK = null;
        OnPressedYes = null;
        OnPressedNo = null;
    }

    public void OnClick_OK()
    {
        OKWindow.SetActive(false);
        Call(ref OnPressedOK);
    }

    public void OnClick_Yes()
    {
        YesNoWindow.SetActive(false);
        OnPressedNo = null;
        Call(ref OnPressedYes);
    }

    public void OnClick_No()
    {
        YesNoWindow.SetActive(false);
        OnPressedYes = null;
        Call(ref OnPressedNo);
    }

    public void OnClick_CloseCustom()
    {
        DestroyCustomContent();
        CustomWindow.SetActive(false);
    }

    /// <summary>
    /// The callback is cleared before it runs, so it may open the next dialog.
    /// </summary>
    private static void Call(ref Action callback)
    {
        Action action = callback;
        callback = null;
        if (action != null)
        {
            action();
        }
    }

    private void DestroyCustomContent()
    {
        if (CustomContent != null)
        {
            Destroy(CustomContent);
            CustomContent = null;
        }
    }
}
