/*
 * Shows one news item, either as text or as a banner image downloaded from the banner URL base
 * plus the item's image name. Showing it marks the item read and refreshes the news badge. Closing
 * with the toggle on also records a hide-now setting before every menu is hidden.
 */
using UnityEngine;
using System.Collections;

public class NavMenuNewsDetail : ANavMenu
{
    public UILabel TittleText;
    public UILabel NewsText;
    public UILabel DateText;
    public UIToggle toggle;
    public UIScrollView scrollView;
    public UITexture bannerTexture;
    public UISprite bannerWait;

    public Models.NewsModel News { get; set; }

    protected override void OnMenuBeginShow()
    {
        base.OnMenuBeginShow();

        if(string.IsNullOrEmpty(News.image))
        {
            NewsText.gameObject.SetActive(true);
            NewsText.text = News.text;
            bannerTexture.gameObject.SetActive(false);
        }
        else
        {
            NewsText.gameObject.SetActive(false);
            NewsText.text = string.Empty;

            bannerTexture.gameObject.SetActive(true);
            // Clears the previous item's texture so the old banner does not show while the new one
            // loads.
            bannerTexture.mainTexture = null;
            string url = GameURL.GameURL_BANNER_IMG + News.image;
            StartCoroutine(LoadBannerImages(url));
        }


        TittleText.text = News.title;
        DateText.text = News.date;

        // The toggle starts off on each showing; OnClose reads it.
        toggle.value = false;

        MonoSingleton<UserDataModel>.GetInstance.newslist.AddReadNews(News.id);
        // Runs after AddReadNews, so the badge count already excludes this item.
        NewsUI ui = GameObject.FindObjectOfType<NewsUI>();
        ui.Refresh();

        scrollView.ResetPosition();
    }

    private IEnumerator LoadBannerImages(string url)
    {
        bannerWait.gameObject.SetActive(true);

        WWW www = new WWW(url);
        // Waits for the download to finish before the texture is assigned.
        yield return www;

        bannerTexture.mainTexture = www.texture;

        bannerWait.gameObject.SetActive(false);

        yield break;
    }


    public void OnClose()
    {
        if (toggle.value)
        {
            MonoSingleton<UserDataModel>.GetInstance.newslist.GotoPopEnd();
            MonoSingleton<UserDataModel>.GetInstance.NewsNotShowInfo.SetHideNow();
        }

        SimpleSingleton<NavMenuManager>.GetInstance.HideAll();
    }

    public void OnClickBanner()
    {
        if (!string.IsNullOrEmpty(News.url))
        {
            Application.OpenURL(News.url);
        }
    }
}
