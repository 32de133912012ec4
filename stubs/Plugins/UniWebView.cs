// Stands in for the UniWebView plug-in (a web view over the game), loading its page with HttpClient.
using UnityEngine;

public class UniWebViewEdgeInsets
{
    public int top, left, bottom, right;

    public UniWebViewEdgeInsets(int aTop, int aLeft, int aBottom, int aRight)
    {
        top = aTop;
        left = aLeft;
        bottom = aBottom;
        right = aRight;
    }
}

/// <summary>
/// Loads url, reports the load during a frame, and keeps whether it is shown and what it loaded.
/// </summary>
public class UniWebView : MonoBehaviour
{
    public delegate void LoadCompleteDelegate(UniWebView webView, bool success, string errorMessage);
    public delegate UniWebViewEdgeInsets InsetsForScreenOreitationDelegate(UniWebView webView, UniWebViewOrientation orientation);

    public event LoadCompleteDelegate OnLoadComplete;
    public event InsetsForScreenOreitationDelegate InsetsForScreenOreitation;

    public string url;

    public bool IsShown { get; private set; }
    public string LoadedText { get; private set; }
    public UniWebViewEdgeInsets Insets { get; private set; }

    public void Load()
    {
        new HTTP.Request("GET", url).Send(OnLoaded);
    }

    private void OnLoaded(HTTP.Request request)
    {
        if (this == null)
        {
            return;
        }
        HTTP.Response response = request.response;
        bool success = response != null && response.status >= 200 && response.status < 300;
        LoadedText = response != null ? response.Text : string.Empty;
        string error = success ? null : (request.exception != null ? request.exception.Message : "HTTP " + response.status);
        if (OnLoadComplete != null)
        {
            OnLoadComplete(this, success, error);
        }
    }

    public void Show()
    {
        // This stub draws nothing and only sets IsShown and asks for the insets, while the plug-in
        // shows its native web view over the game.
        IsShown = true;
        if (InsetsForScreenOreitation != null)
        {
            UniWebViewOrientation orientation = Screen.height > Screen.width ? UniWebViewOrientation.Portrait : UniWebViewOrientation.LandScape;
            Insets = InsetsForScreenOreitation(this, orientation);
        }
    }

    public void Hide()
    {
        IsShown = false;
    }
}
