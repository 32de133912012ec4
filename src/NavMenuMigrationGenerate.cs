/*
 * Shows, creates and clears a migration code. The code is kept in PlayerPrefs under MIGRATION_KEY
 * and shown in CodeLabel, while the create and reset buttons call the migration/get and
 * migration/reset APIs and OnApiResult applies the reply. A loading window opens before each call
 * and closes when the matching result arrives.
 */
using UnityEngine;
using System.Collections;

public class NavMenuMigrationGenerate : ANavMenu {

    public UILabel CodeLabel;

    protected override void Awake()
    {
        base.Awake();
    }

    /// <summary>
    /// The result handler is attached only while the menu is enabled, so replies that arrive while
    /// it is disabled are not applied here.
    /// </summary>
    void OnEnable()
    {
        MonoSingleton<NetApiManager>.GetInstance.ApiResultEvent += OnApiResult;
    }

    void OnDisable()
    {
        MonoSingleton<NetApiManager>.GetInstance.ApiResultEvent -= OnApiResult;
    }

    protected override void OnMenuBeginShow()
    {
        base.OnMenuBeginShow();
        CodeLabel.text = PlayerPrefs.GetString("MIGRATION_KEY",string.Empty);
    }

    public void OnClickCopy()
    {
        ClipboardManager.CopytoClipboard(this.CodeLabel.text);
        DialogManager.OpenOKDialogWindow(Localization.Get("MainScene_Message_Copy"), null,string.Empty);
    }

    public void OnClickCreate()
    {
        DialogManager.OpenLoadingWindow();

        //IDをそのまま使用
        MonoSingleton<NetApiManager>.GetInstance.StartApi("migration/get", null, false);
    }

    public void OnClickReset()
    {
        //リセットを掛ける
        DialogManager.OpenLoadingWindow();
        MonoSingleton<NetApiManager>.GetInstance.StartApi("migration/reset", null, false);
    }

    private void OnApiResult(string url, int result, object data, Hashtable requestData)
    {
        //対象外urlの場合は処理しない
        if (!url.Equals("migration/get") && !url.Equals("migration/reset")) return;

        DialogManager.CloseLoadingWindow();

        if (result != NetApiConst.NET_RESULT_SUCCESS)
        {
            DialogManager.OpenOKDialogWindow(Localization.Get("StudioShop_OnProductListError"), null, string.Empty);
            return;
        }

        switch(url)
        {
            case "migration/get":
                {
                    //コードを反映
                    CodeLabel.text = ((Hashtable)data)["code"].ToString();
                    // Saving the code lets OnMenuBeginShow show it again the next time the menu
                    // opens.
                    PlayerPrefs.SetString("MIGRATION_KEY", CodeLabel.text);
                }
                break;
            case "migration/reset":
                {
                    //空を入れる
                    CodeLabel.text = string.Empty;
                    PlayerPrefs.SetString("MIGRATION_KEY",string.Empty);
                }
                break;
        }
    }
}
