/*
 * Shows the support page in a web view whose URL carries the user's support code. The view is
 * created once and reloaded on every showing. It is revealed only after a successful load and
 * destroyed on close.
 */
using UnityEngine;

public class NavMenuSupport : ANavMenu
{
    UniWebView _webView;

    protected override void OnMenuBeginShow()
    {
        base.OnMenuBeginShow();

        // Handlers are attached only when the view is created, so showing it again does not stack
        // them.
        if (_webView == null)
        {
            _webView = gameObject.AddComponent<UniWebView>();
            _webView.OnLoadComplete += OnLoadComplete;
            _webView.InsetsForScreenOreitation += InsetsForScreenOreitation;
        }

        UserDataModel userData = MonoSingleton<UserDataModel>.GetInstance;

        _webView.url = string.Format(GameURL.GameURL_SUPPORT, userData.userAccount.support_code);
        _webView.Load();
    }

    UniWebViewEdgeInsets InsetsForScreenOreitation(UniWebView webView, UniWebViewOrientation orientation)
    {        
        int minLength = (Screen.height > Screen.width) ? Screen.width : Screen.height;
        // The top inset is 120 scaled by the shorter screen side over TargetHeight, multiplied
        // first to keep integer precision; for example, 720 with a TargetHeight of 1080 gives 80.
        return new UniWebViewEdgeInsets(120 * minLength / Constants.TargetHeight, 0, 0, 0);
    }

    void OnLoadComplete(UniWebView webView, bool success, string errorMessage)
    {        
        if (success)
        {
            webView.Show();
        }
    }

    public void OnClose()
    {
        if(_webView != null)
        {
            _webView.Hide();
            Destroy(_webView);
        }

        SimpleSingleton<NavMenuManager>.GetInstance.HideMenu();
    }
}
