/*
 * Loads the startup data by walking TaskURLs one request at a time through the NetApiManager
 * queue. LoadApiData resets the cursor and queues the first URL. OnApiResult is subscribed to the
 * manager's result event while the component is enabled; it stores each successful response in the
 * UserDataModel singleton and only then queues the next URL, so requests never overlap and IsDone
 * turns true after the last one. Any failure raises OnError and stops the chain, and calling
 * LoadApiData again restarts from the first URL.
 */
using UnityEngine;
using System.Collections;
using System;

public class ApiDataController : MonoBehaviour
{
    /// <summary>
    /// The order here sets both the request order and the progress. Each URL needs a case in
    /// OnApiResult that calls LoadNextApi, or the chain stalls at that entry.
    /// </summary>
    private string[] TaskURLs = new string[] { 
        NetApiConst.API_USER_GET,             //User情報
        NetApiConst.API_SYSTEM_CONFIG,		//SystemConfig情報
        NetApiConst.API_ITEM_GET,           //所持アイテム
        NetApiConst.API_SHOP_GET,			//Shopリスト
        NetApiConst.API_NEWS_GET,			//お知らせ
        NetApiConst.API_SCT_TEXT,			//特約店等
        NetApiConst.API_TERM_TEXT,			//利用規約
        NetApiConst.API_PRIVACY_TEXT,		//プライバシーポリシー
        NetApiConst.API_FUND_TEXT			//資金決済法のお知らせ
    };

    /// <summary>
    /// Index of the URL in flight, which also counts the responses already stored; it equals
    /// TaskURLs.Length once all have finished.
    /// </summary>
    public int CurrentIndex
    {
        get;
        private set;
    }

    public bool IsDone
    {
        get;
        private set;
    }

    public bool IsUserCreate
    {
        get;
        private set;
    }

    public bool IsUserLogin
    {
        get;
        private set;
    }

    /// <summary>
    /// Fraction of URLs already handled. With 9 URLs and CurrentIndex 3, three responses are stored
    /// and this gives 3/9 ≈ 0.33; when done it gives 9/9 = 1. An empty list reports 1.
    /// </summary>
    public float TotalProgress
    {
        get
        {
            if (TaskURLs.Length > 0)
            {
                return (float)CurrentIndex / (float)TaskURLs.Length;
            }
            return 1f;
        }
    }

    public event Action OnError;

    /// <summary>
    /// The subscription lasts only while the component is enabled. If it is disabled mid-chain,
    /// later results are missed and the chain never advances. The create and login flags are reset
    /// on each enable.
    /// </summary>
    void OnEnable()
    {
        MonoSingleton<NetApiManager>.GetInstance.ApiResultEvent += OnApiResult;
        IsUserCreate = false;
        IsUserLogin = false;
    }

    void OnDisable()
    {
        MonoSingleton<NetApiManager>.GetInstance.ApiResultEvent -= OnApiResult;
    }

    public void LoadApiData()
    {
        IsDone = false;
        // Set to -1 so that LoadNextApi's increment starts the chain at index 0.
        CurrentIndex = -1;
        LoadNextApi();
    }

    private void LoadNextApi()
    {
        CurrentIndex++;
        if ( CurrentIndex >=  TaskURLs.Length)
        {
            IsDone = true;
            return;
        }

        // This only enqueues the request; the manager's Update runs it later, and its result comes
        // back through OnApiResult.
        MonoSingleton<NetApiManager>.GetInstance.StartApi(TaskURLs[CurrentIndex] , null);
    }

    /// <summary>
    /// The manager's event carries every request it runs, not only this chain's, so a failed result
    /// from any caller raises OnError here.
    /// </summary>
    private void OnApiResult(string url , int result , object data , Hashtable requestData)
    {
        if ( result != NetApiConst.NET_RESULT_SUCCESS )
        {
            if ( OnError != null )OnError();
            return;
        }
        switch (url)
        {
            // Create and login results only set their flags and never advance the load chain.
            case NetApiConst.API_CREATE_USER:
                if ( !MonoSingleton<UserDataModel>.GetInstance.userAccount.SetNewUserInfo( (Hashtable)data ) )
                {
                    if ( OnError != null )OnError();
                    return;
                }
                IsUserCreate = true;
                break;
            case NetApiConst.API_LOGIN_USER:
                if ( !MonoSingleton<UserDataModel>.GetInstance.userAccount.SetLoginInfo( (Hashtable)data ) )
                {
                    if ( OnError != null )OnError();
                    return;
                }
                IsUserLogin = true;
                break;
            // Each cast must match the shape of the response's data field: Hashtable for single
            // records, ArrayList for lists.
            case NetApiConst.API_USER_GET:
                MonoSingleton<UserDataModel>.GetInstance.UserInfo.LoadData( (Hashtable)data );
                LoadNextApi();
                break;
            case NetApiConst.API_ITEM_GET:
                MonoSingleton<UserDataModel>.GetInstance.userItems.LoadAPIData( (ArrayList)data );
                LoadNextApi();
                break;
            case NetApiConst.API_SYSTEM_CONFIG:
                MonoSingleton<UserDataModel>.GetInstance.SystemInfo.LoadData( (Hashtable)data );
                LoadNextApi();
                break;
            case NetApiConst.API_SHOP_GET:
                MonoSingleton<UserDataModel>.GetInstance.Shops.LoadAPIData( (ArrayList)data );
                LoadNextApi();
                break;
            case NetApiConst.API_NEWS_GET:
                MonoSingleton<UserDataModel>.GetInstance.newslist.LoadAPIData( (ArrayList)data );
                LoadNextApi();
                break;
            case NetApiConst.API_SCT_TEXT:
                MonoSingleton<UserDataModel>.GetInstance.sysTexts.specified_commercial_transactions.LoadData( (Hashtable)data );
                LoadNextApi();
                break;
            case NetApiConst.API_TERM_TEXT:
                MonoSingleton<UserDataModel>.GetInstance.sysTexts.terms_of_service.LoadData( (Hashtable)data );
                LoadNextApi();
                break;
            case NetApiConst.API_PRIVACY_TEXT:
                MonoSingleton<UserDataModel>.GetInstance.sysTexts.privacy_policy.LoadData( (Hashtable)data );
                LoadNextApi();
                break;
            case NetApiConst.API_FUND_TEXT:
                MonoSingleton<UserDataModel>.GetInstance.sysTexts.fund_settlement_method.LoadData( (Hashtable)data );
                LoadNextApi();
                break;
        }
    }		
}
