/*
 * Menu that reads a migration code from a label and sends it, with the device identifier, to the
 * migration/apply API. It handles NetApiManager results only while enabled and shows a loading
 * window while the request runs. On success it stores the returned account data and loads the top
 * scene; on failure it shows an error dialog.
 */
using UnityEngine;
using System;
using System.Collections;

public class NavMenuMigrationUse : ANavMenu
{
    public UILabel CodeLabel;

    protected override void Awake()
    {
        base.Awake();
    }

    /// <summary>
    /// Subscribing on enable and unsubscribing on disable keeps repeated enable cycles from
    /// stacking handlers.
    /// </summary>
    void OnEnable()
    {
        NetApiManager api = MonoSingleton<NetApiManager>.GetInstance;
        api.ApiResultEvent += OnApiResult;
    }
    void OnDisable()
    {
        NetApiManager api = MonoSingleton<NetApiManager>.GetInstance;
        api.ApiResultEvent -= OnApiResult;
    }

    protected override void OnMenuBeginShow()
    {
        base.OnMenuBeginShow();

        CodeLabel.text = string.Empty;
    }

    public void OnClickUse()
    {
        // An empty code sends nothing.
        if (string.IsNullOrEmpty(CodeLabel.text))
        {
            return;
        }

        Hashtable hash = new Hashtable();
        hash.Add("code", CodeLabel.text);
        hash.Add("uuid", SystemInfo.deviceUniqueIdentifier);

        NetApiManager api = MonoSingleton<NetApiManager>.GetInstance;
        bool status = api.StartApi("migration/apply", hash, true);
        // The loading window opens only when StartApi accepted the request, so OnApiResult has a
        // window to close.
        if (status)
        {
            DialogManager.OpenLoadingWindow();
        }
    }

    private void OnApiResult(string url, int result, object data, Hashtable requestData)
    {
        // The result event is shared by all endpoints, so results for other endpoints are ignored
        // here.
        if (!url.Equals("migration/apply"))
        {
            return;
        }

        DialogManager.CloseLoadingWindow();

        if (result != NetApiConst.NET_RESULT_SUCCESS)
        {
            DialogManager.OpenOKDialogWindow(
                Localization.Get("MainScene_Message_MigrationError"),
                null,
                string.Empty);
            return;
        }

        switch (url)
        {
            case "migration/apply":
                // The scene changes only if the new account data was applied.
                bool status = MonoSingleton<UserDataModel>.GetInstance.userAccount.SetNewUserInfo((Hashtable)data);
                if(status)
                {
                    WorldLoader.LoadLevel(Constants.Scene_Top);
                }
                break;
            default:
                break;

        }
    }
}
