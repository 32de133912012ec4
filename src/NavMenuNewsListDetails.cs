/*
 * Shows one news item as text or, when it has an image name, as a banner downloaded from the
 * banner URL base. Showing it marks the item read, refreshes the scene's news badge and scrolls
 * back to the top.
 */
using UnityEngine;
using System.Collections;

public class NavMenuNewsListDetails : ANavMenu
{
    public UILabel TittleText;
    public UILabel NewsText;
    public UILabel DateText;
    public UIScrollView scrollView;
    public UITexture bannerTexture;
    public UISprite bannerWait;
    

    public Models.NewsModel News { get; set; }

    protected override void OnMenuBeginShow()
    {
        base.OnMenuBeginShow();

        if (string.IsNullOrEmpty(News.image))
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
            // Drops the previous texture so the old banner does not stay visible during the
            // download.
            bannerTexture.mainTexture = null;
            string url = GameURL.GameURL_BANNER_IMG + News.image;
            StartCoroutine(LoadBannerImages(url));
        }

        TittleText.text = News.title;
        DateText.text = News.date;

        MonoSingleton<UserDataModel>.GetInstance.newslist.AddReadNews(News.id);
        NewsUI ui = GameObject.FindObjectOfType<NewsUI>();
        // Runs after AddReadNews, so the badge count already excludes this item.
        ui.Refresh();

        scrollView.ResetPosition();
    }

    private IEnumerator LoadBannerImages(string url)
    {
        bannerWait.gameObject.SetActive(true);

        WWW www = new WWW(url);
        // The texture is assigned only after the download has finished.
        yield return www;

        bannerTexture.mainTexture = www.texture;

        bannerWait.gameObject.SetActive(false);

        yield break;
    }

    public void OnClickBanner()
    {
        // Banner clicks are ignored for items without a link.
        if (!string.IsNullOrEmpty(News.url))
        {
            Application.OpenURL(News.url);
        }
    }
}
