using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Debug page of the API traffic: the request in flight, the queued ones, and the latest results
/// received while the page is shown.
/// </summary>
public class ApiNetworkWatcher : ADebugWatcher
{
    private const int ResultListSize = 20;

    private List<string> Results = new List<string>();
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
        GUILayout.Label("API Network", DebugMenu.Instance.TitleStyle);
        GUILayout.Label("Current task : " + (Api.CurrentTask != null ? Api.CurrentTask.URL : "-"));
        GUILayout.Label("Remaining tasks : " + Api.GetRemainTaskCount());
        GUILayout.Label("Results : ", DebugMenu.Instance.TitleStyle);
        foreach (string result in Results)
        {
            GUILayout.Label(result);
        }
        GUILayout.EndVertical();
    }

    public override void Update()
    {
    }

    private void OnApiResult(string url, int result, object data, Hashtable requestData)
    {
        // Newest first, at most ResultListSize lines.
        Results.Insert(0, url + " : " + result);
        if (Results.Count > ResultListSize)
        {
            Results.RemoveAt(ResultListSize);
        }
    }
}
