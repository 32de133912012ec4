/*
 * Draws an IMGUI panel whose buttons start debug requests through the NetApiManager singleton, and
 * listens to that manager's result event to show the last outcome. OnBeginDisplay must run before
 * the other calls, because it fetches the manager and subscribes. OnEndDisplay unsubscribes, so a
 * hidden page stops reacting. Buttons only start requests. The answers arrive later in
 * OnApiResult, and only successful answers touch UserDataModel.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Debug page that calls the server's debug APIs for the current user; items and user data in
/// their answers replace the local ones.
/// </summary>
public class AdminToolWatcher : ADebugWatcher
{
    private const int ItemGainNum = 100;

    /// <summary>
    /// Requests sent with no parameters. Each one becomes a button labelled with its own API
    /// string, drawn in this order after the fixed buttons.
    /// </summary>
    private static readonly string[] PlainApis =
    {
        NetApiConst.API_DEBUG_LEVELUP,
        NetApiConst.API_DEBUG_TUTORIAL_RESET,
        NetApiConst.API_DEBUG_TUTORIAL_FINISH,
        NetApiConst.API_DEBUG_LOGINRESET,
        NetApiConst.API_DEBUG_CAMPAIGNRESET,
        NetApiConst.API_DEBUG_INVITERESET,
        NetApiConst.API_DEBUG_PRESENTSEND,
        NetApiConst.API_DEBUG_CACHECLEAR,
    };

    private string LastResult = string.Empty;
    private NetApiManager Api;

    public override void OnBeginDisplay()
    {
        Api = MonoSingleton<NetApiManager>.GetInstance;
        Api.ApiResultEvent += OnApiResult;
    }

    public override void OnEndDisplay()
    {
        Api.ApiResultEvent -= OnApiResult;
    }

    public override void OnDisplay()
    {
        GUILayout.BeginVertical("Box");
        GUILayout.Label("Admin tools", DebugMenu.Instance.TitleStyle);

        if (GUILayout.Button("GAIN " + ItemGainNum + " CHARGE MEDALS"))
        {
            GainItem(GameItem.Item_Charge_Currency);
        }
        if (GUILayout.Button("GAIN " + ItemGainNum + " FREE MEDALS"))
        {
            GainItem(GameItem.Item_Free_Currency);
        }
        if (GUILayout.Button("RECOVER ACTION POINT"))
        {
            Hashtable param = new Hashtable();
            // Asks for the action points to be set to max_action_point, as read from the local
            // UserDataModel at click time.
            param.Add(NetApiConst.PARAM_ACTION_POINT, MonoSingleton<UserDataModel>.GetInstance.UserInfo.max_action_point);
            Api.StartApi(NetApiConst.API_DEBUG_ACTIONPOINT, param, false);
        }
        foreach (string api in PlainApis)
        {
            if (GUILayout.Button(api))
            {
                Api.StartApi(api, null, false);
            }
        }

        GUILayout.Label("Last result : " + LastResult);
        GUILayout.EndVertical();
    }

    public override void Update()
    {
    }

    private void GainItem(string itemId)
    {
        Hashtable param = new Hashtable();
        param.Add(NetApiConst.PARAM_ITEM_ID, itemId);
        param.Add(NetApiConst.PARAM_ITEM_NUM, ItemGainNum);
        Api.StartApi(NetApiConst.API_DEBUG_ITEMGAIN, param, false);
    }

    private void OnApiResult(string url, int result, object data, Hashtable requestData)
    {
        // Answers for any other URL are skipped, so ordinary game traffic leaves LastResult and
        // the local data as they were.
        if (!url.StartsWith("debug/"))
        {
            return;
        }
        // Set before the success check, so failed calls still show their result code.
        LastResult = url + " : " + result;
        if (result != NetApiConst.NET_RESULT_SUCCESS)
        {
            return;
        }
        if (data is ArrayList)
        {
            MonoSingleton<UserDataModel>.GetInstance.userItems.ReplaceData((ArrayList)data);
        }
        else if (data is Hashtable)
        {
            MonoSingleton<UserDataModel>.GetInstance.UserInfo.LoadData((Hashtable)data);
        }
    }
}
