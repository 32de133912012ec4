/*
 * Runs the startup sequence. After a short delay it loads the stored account, creates a server
 * user if none exists, and logs in. It then loads API data, downloads asset bundles, and opens the
 * main scene. Each stage is a coroutine that polls a flag on apiDataloader or bundleDownloader
 * once per frame and then starts the next stage. A single gauge covers both downloads: the API
 * load fills the first ApiPercentage of the bar and the bundle download fills the rest. An error
 * from either loader stops every running coroutine and shows a dialog whose OK returns to the top
 * scene.
 */
using UnityEngine;
using System.Collections;

public class AssetBundleSceneController : ASceneController
{
    #region PERCENTAGE

    // GUI
    public GameObject GagueTop = null;										// 進捗コントロールオブジェクト
    public UISprite gaugeSprite = null;
    public UILabel detailLabel = null;

    public AssetBundleDownloader bundleDownloader = null;
    public ApiDataController apiDataloader = null;

    /// <summary>
    /// Share of the progress bar given to the API data load; the bundle download fills the
    /// remaining share.
    /// </summary>
    public float ApiPercentage = 0.5f;

    #endregion

    private void Start()
    {
        // Keeps the device awake through the downloads; OnDestroy puts back the system setting.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        bundleDownloader.OnWWWError += OnWWWError;
        bundleDownloader.OnParseError += OnManifestError;
        // An API load error opens the network error dialog, whose OK goes back to the top scene.
        apiDataloader.OnError += () => OnError(Localization.Get("AssetBundle_NetError"));

        // プログレスバーは隠しておく
        GagueTop.SetActive(false);
        StartCoroutine(CheckUser_IE());
    }

    private IEnumerator CheckUser_IE()
    {
        yield return new WaitForSeconds(0.5f);
        CheckUser();
    }

    private void CheckUser()
    {
        // ユーザ情報のロード
        MonoSingleton<UserDataModel>.GetInstance.userAccount.LoadData();

        // ユーザ情報があるかどうか
        if (MonoSingleton<UserDataModel>.GetInstance.userAccount.isCreated())
        {
            DoLogin();
        }
        else
        {
            // Without a stored account, a user is created first with the device identifier, and
            // the login follows once IsUserCreate is set.
            DoCreateUser();
        }
    }

    private void DoLogin()
    {
        // ログイン
        System.Collections.Hashtable api_params = new System.Collections.Hashtable();

        // 引数のセット
        api_params.Add("uuid", MonoSingleton<UserDataModel>.GetInstance.userAccount.auth_uuid);
        api_params.Add("password", MonoSingleton<UserDataModel>.GetInstance.userAccount.password);

        // ログインAPI実行
        MonoSingleton<NetApiManager>.GetInstance.StartApi("auth/login", api_params, true);

        StartCoroutine(Login_IE());
    }

    private IEnumerator Login_IE()
    {
        // Polls every frame with no timeout; if the login fails, this loop is ended only by
        // OnError stopping all coroutines.
        while (!apiDataloader.IsUserLogin)
        {
            yield return 0;
        }

        GagueTop.SetActive(true);
        gaugeSprite.fillAmount = 0;
        detailLabel.text = "0%";
        apiDataloader.LoadApiData();
        StartCoroutine(WaitForAPIDL());
    }

    private void DoCreateUser()
    {
        System.Collections.Hashtable api_params = new System.Collections.Hashtable();
        api_params.Add("uuid", SystemInfo.deviceUniqueIdentifier);
        MonoSingleton<NetApiManager>.GetInstance.StartApi("user/create", api_params, true);

        StartCoroutine(CreateUser_IE());
    }

    private IEnumerator CreateUser_IE()
    {
        while (!apiDataloader.IsUserCreate)
        {
            yield return 0;
        }

        DoLogin();
    }

    private void AssetDownload()
    {
        bundleDownloader.LaunchDownloadProcess();
        StartCoroutine(WaitForAssetBundleDL());
    }

    private void OnDestroy()
    {
        Screen.sleepTimeout = SleepTimeout.SystemSetting;
    }

    private void OnManifestError(string error)
    {
        OnError(Localization.Get("AssetBundle_NoManifestError"));
    }

    private void OnWWWError(string error)
    {
        OnError(Localization.Get("AssetBundle_NetError"));
    }

    private void OnError(string error)
    {
        DialogManager.OpenOKDialogWindow(error,
            OnPressedOkAfterError,
            Localization.Get("DialogWindow_Title_GenericError"));
        // Stopping all coroutines halts whichever wait loop is active, so a failed stage never
        // moves on to the next one.
        StopAllCoroutines();
    }

    private void OnPressedOkAfterError()
    {
        WorldLoader.LoadLevel(Constants.Scene_Top);
    }

    private IEnumerator WaitForAPIDL()
    {
        while (!apiDataloader.IsDone)
        {
            // Example: with ApiPercentage 0.5 and API progress 0.4, the gauge fills to 0.2 and the
            // label shows 20%.
            gaugeSprite.fillAmount = apiDataloader.TotalProgress * ApiPercentage;
            detailLabel.text = "" + (int)(apiDataloader.TotalProgress * ApiPercentage * 100) + "%";
            yield return 0;
        }

        AssetDownload();
    }

    private IEnumerator WaitForAssetBundleDL()
    {
        while (!bundleDownloader.IsDone)
        {
            // Maps bundle progress into the rest of the bar; with ApiPercentage 0.5 and progress
            // 0.6, curpos = 0.6 * 0.5 + 0.5 = 0.8, shown as 80%.
            float curpos = bundleDownloader.TotalProgress * (1.0f - ApiPercentage) + ApiPercentage;
            gaugeSprite.fillAmount = curpos;
            detailLabel.text = "" + (int)(curpos * 100) + "%";
            yield return 0;
        }

        // The package list is refreshed only after every bundle is done, before the main scene
        // opens.
        MonoSingleton<UserData>.GetInstance.RefreshPackageList();

        WorldLoader.LoadLevel(Constants.Scene_Main);

        yield break;
    }
}
