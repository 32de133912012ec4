/*
 * Runs server API calls one at a time. Callers enqueue a path and parameter table with StartApi,
 * and Update starts the head task only while nothing else is running. RequestApi_IE posts the
 * JSON-encoded parameters through Request, with the session as a token. OnSuccess validates the
 * response in a fixed order (HTTP status, JSON body, timestamp, result flag, maintenance, version)
 * and reports one code plus the data field through ApiResultEvent, tagged with the current task.
 * The static helpers keep the last server timestamp so the server clock can be estimated between
 * calls, and they update the version and maintenance info in UserDataModel.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using HTTP;
using System.Text;
using System.Globalization;

/// <summary>
/// One queued call: the relative API path and the parameter table that becomes the JSON body. The
/// same table is handed back to listeners along with the result.
/// </summary>
public class NetApiInfo
{
    public string URL
    {
        get;
        set;
    }
    public Hashtable Data
    {
        get;
        set;
    }
}

public class NetApiManager : MonoSingleton<NetApiManager>
{
    private const string RESULT_KEY = "result";
    private const string DATA_KEY = "data";
    private const string VERSION_KEY = "version";

    private const string MESSAGE_KEY = "error_code";
    private const string MAINTENANCE_KEY = "maintenance";
    private const string MAINTENANCE_START_KEY = "opened_at";
    private const string MAINTENANCE_END_KEY = "closed_at";
    private const string MAINTENANCE_TYPE_KEY = "type";
    private const string MAINTENANCE_DISP_KEY = "term_disp_flg";
    private const string MAINTENANCE_ADMIN_KEY = "is_admin";
    private const string MAINTENANCE_MSG_KEY = "message";
    private const string TIMESTAMP_KEY = "timestamp";

    private static float SinceStartTimeStamp = 0.0f;
    private static double TimeStamp = 0;

    /// <summary>
    /// Pending calls in run order, with index 0 running next. The call in flight is removed from
    /// this list and held in CurrentTask.
    /// </summary>
    private List<NetApiInfo> Tasks = new List<NetApiInfo>();

    public bool IsRuning
    {
        get;
        private set;
    }

    public NetApiInfo CurrentTask
    {
        get;
        private set;
    }

    /// <summary>
    /// Arguments are the path, the result code, the response's data field (null on transport,
    /// status or JSON failures) and the original parameters.
    /// </summary>
    public event Action<string, int, object, Hashtable> ApiResultEvent;

    public int GetRemainTaskCount()
    {
        return Tasks.Count;
    }

    /// <summary>
    /// Always returns true. A priority call jumps ahead of everything queued but never interrupts
    /// the call already running.
    /// </summary>
    public bool StartApi(string url, Hashtable data, bool isPriority = false)
    {
        NetApiInfo info = new NetApiInfo();
        info.URL = url;
        info.Data = data;
        if ( isPriority )
        {
            Tasks.Insert( 0, info );
        }else{
            Tasks.Add( info );
        }
        return true;
    }

    /// <summary>
    /// IsRuning and CurrentTask must be reset here because StopAllCoroutines also stops
    /// StartTask_IE before its own reset lines can run.
    /// </summary>
    public void StopAllTasks()
    {
        Tasks.Clear();
        StopAllCoroutines();
        CancelInvoke();

        IsRuning = false;
        CurrentTask = null;
    }

    /// <summary>
    /// Polls every frame. Running one task at a time keeps CurrentTask pointing at the right call
    /// while DoResultEvent reports its response.
    /// </summary>
    void Update()
    {
        if ( IsRuning )	return;
        if ( Tasks.Count < 1 )	return;

        StartTask();
    }

    private void StartTask()
    {
        if ( Tasks.Count < 1 )	return;

        IsRuning = true;
        CurrentTask = Tasks[0];

        StartCoroutine( StartTask_IE( CurrentTask ) );
        Tasks.RemoveAt(0);
    }

    private IEnumerator StartTask_IE(NetApiInfo info)
    {
        yield return StartCoroutine( RequestApi_IE(info.URL , info.Data) );
        // Cleared once the request coroutine finishes, which lets the next Update start the
        // following queued task.
        IsRuning = false;
        CurrentTask = null;
    }

    /// <summary>
    /// Always sends POST. The parameter table is serialized to UTF-8 JSON bytes, and when the user
    /// is logged in the session travels as the Token header that Request adds.
    /// </summary>
    public IEnumerator RequestApi_IE(string uri, Hashtable contents = null)
    {
        byte[] strContents;

        strContents = Encode(contents);
        Request request = new Request(uri, Request.RequestMethod.Method_Post, strContents,
                                      null,
                                      null,
                                      GetCookieString());

        yield return request.Send(OnSuccess, OnFail);
    }

    private void OnSuccess( HTTP.Request finishedRequest )
    {
        // The checks below run in this order, and the first failure raises its single code and
        // stops. Every request therefore gets exactly one result event, except on the maintenance
        // and new-version paths.
        if ( !CheckStatus( finishedRequest ) )
        {
            DoResultEvent(NetApiConst.NET_ERROR_STATUS, null);
            return;
        }

        Hashtable jsonData = Decode(finishedRequest);
        if (jsonData == null)
        {
            DoResultEvent(NetApiConst.NET_ERROR_NO_JSON_DATA, null);
            return;
        }

        // The data field is read before the remaining checks so that even error results carry
        // whatever data the server sent.
        object result_data = jsonData[DATA_KEY];

        // A missing or non-numeric timestamp fails the whole response, even when the server marked
        // it successful.
        if (!UpdateTimeStamp(jsonData))
        {
            DoResultEvent(NetApiConst.NET_ERROR_NO_TIME_DATA, result_data);
            return;
        }

        if ( !CheckResult(jsonData) )
        {
            if (!jsonData.ContainsKey(MESSAGE_KEY))
            {
                DoResultEvent(NetApiConst.NET_ERROR_SERVER_UNKNOWN_ERROR, result_data);

            }else{
                // The server's error code is forwarded as the result code; for example, 104001
                // arrives as NET_ERROR_NOT_ENOUGH_MONEY. int.Parse requires the value to be
                // numeric text.
                int status = int.Parse(jsonData[MESSAGE_KEY].ToString());
                DoResultEvent( status , result_data );
            }
            return;
        }

        // During maintenance, unless the user is flagged admin, this switches to the maintenance
        // scene and raises no result event. Listeners such as ApiDataController's load chain get
        // no callback for this request.
        if (CheckMaintenance(jsonData))
        {
            if (!Application.loadedLevelName.Equals("MaintenanceScene")) {
                WorldLoader.LoadLevel("MaintenanceScene");
            }
            return;
        }

        // The result is -1 when the version is missing, 1 when the server's version is newer (the
        // top scene is loaded and no event is raised), and 0 when the local version is current or
        // newer.
        int versionCheck = CheckVersion(jsonData);
        switch (versionCheck)
        {
            case -1:
                DoResultEvent(NetApiConst.NET_ERROR_NO_VERSION_DATA, result_data);
                break;
            case 1:
                WorldLoader.LoadLevel(Constants.Scene_Top);
                break;
            default: //0
                DoResultEvent(NetApiConst.NET_RESULT_SUCCESS, result_data);
                break;
        }
    }

    private void OnFail( HTTP.Request finishedRequest )
    {
        DoResultEvent( NetApiConst.NET_REQUEST_FAIL , null );
    }

    /// <summary>
    /// Tags the result with CurrentTask's path and parameters, so it relies on a task being current
    /// from StartTask. Nothing happens when no listener is attached.
    /// </summary>
    private void DoResultEvent(int code, object data)
    {
        if ( ApiResultEvent != null )
        {
            ApiResultEvent.Invoke( CurrentTask.URL , code , data , CurrentTask.Data );
        }
    }

    /// <summary>
    /// Only the OK status constant passes; the listed error statuses fall through to false like any
    /// other value.
    /// </summary>
    public static bool CheckStatus(HTTP.Request request)
    {
        switch (request.response.status)
        {
            case Constants.Response_Status_OK:
                return true;
            case 400:
            case 403:
            case 404:
            case 500:
            default:
                break;
        }
        return false;
    }

    /// <summary>
    /// Returns null when not logged in, so Request adds no Token header; otherwise returns the
    /// stored session string.
    /// </summary>
    public string GetCookieString()
    {
        if (!MonoSingleton<UserDataModel>.GetInstance.userAccount.isLogin()) return null;

        return MonoSingleton<UserDataModel>.GetInstance.userAccount.session;
    }

    public static byte[] Encode(object contents)
    {
        string jsonStrContents = JsonSerializer.Encode(contents);
        return Encoding.UTF8.GetBytes(jsonStrContents);
    }

    public static Hashtable Decode(HTTP.Request request)
    {
        string js = request.response.Text;
        return JsonSerializer.Decode<Hashtable>(js);
    }

    /// <summary>
    /// Stores the server's Unix seconds together with the local realtime clock at the moment of
    /// receipt; GetCurrentServerTime needs both. On any failure the previous values are left
    /// untouched.
    /// </summary>
    public static bool UpdateTimeStamp(Hashtable result)
    {
        if (result == null) return false;
        if (!result.ContainsKey(TIMESTAMP_KEY)) return false;

        long timestamp = 0;
        if (!long.TryParse(result[TIMESTAMP_KEY].ToString(), out timestamp))
            return false;

        SinceStartTimeStamp = Time.realtimeSinceStartup;
        TimeStamp = timestamp;
        return true;
    }

    //0=no new 1= has new -1=error
    public static int CheckVersion(Hashtable result)
    {
        if ( result == null )	{ return -1; }
        if (!result.ContainsKey(VERSION_KEY))	{ return -1; }
        // Reset before comparing, so every response that carries a version clears HasNewVersion,
        // and it is set again only when the server's version is newer.
        MonoSingleton<UserDataModel>.GetInstance.CurrentVersionInfo.Reset();


        if (VersionHolder.Version.Equals(result[VERSION_KEY].ToString()))	{ return 0; }

        string[] localVersions = VersionHolder.Version.Split(new char[]{'.'});
        string[] remoteVersions = result[VERSION_KEY].ToString().Split(new char[]{'.'});

        // Compares the parts numerically over the shorter length. For local 1.2.3 and remote
        // 1.3.0, part 0 ties and part 1 has 3 > 2, so the new version is recorded and 1 is
        // returned. Local 1.2.0 and remote 1.2 differ as strings but tie on both shared parts,
        // giving 0.
        int versionCount = localVersions.Length > remoteVersions.Length ? remoteVersions.Length : localVersions.Length;
        if (versionCount > 0)
        {
            for (int i=0; i < versionCount; i++)
            {
                int remoteVersion = VersionStringToInt(remoteVersions[i]);
                int localVersion = VersionStringToInt(localVersions[i]);

                if (remoteVersion > localVersion)
                {
                    MonoSingleton<UserDataModel>.GetInstance.CurrentVersionInfo.HasNewVersion = true;
                    MonoSingleton<UserDataModel>.GetInstance.CurrentVersionInfo.new_version = result[VERSION_KEY].ToString();
                    return 1;
                }
                else
                if (remoteVersion < localVersion)
                {
                    // The first smaller remote part decides the result, so an older server version
                    // counts as no new version.
                    return 0;
                }
            }
        }

        return 0;
    }

    /// <summary>
    /// Reads one version part as an int, returning 0 for null, empty, all-non-digit or overflowing
    /// text. For example, "3b" fails the first parse, has the b stripped and returns 3.
    /// </summary>
    public static int VersionStringToInt(string str)
    {
        if (string.IsNullOrEmpty( str ))
        {
            return 0;
        }

        int result = 0;
        if (int.TryParse(str , out result))
        {
            return result;
        }

        //不正な文字が含まれていたら数値以外の文字を削除して再度数値に
        int strLen = str.Length;
        // Walks backwards so that removing a character never shifts the indexes still to be
        // visited.
        for (int i = strLen - 1; i >= 0; i--)
        {
            if (!Char.IsDigit(str[i]))
            {
                str = str.Remove(i , 1);
            }
        }

        if (string.IsNullOrEmpty(str))
        {
            return 0;
        }

        if (int.TryParse(str , out result))
        {
            return result;
        }

        return 0;
    }

    /// <summary>
    /// A missing result key counts as failure. A present value must be a boxed bool for the cast to
    /// succeed.
    /// </summary>
    public static bool CheckResult(Hashtable result)
    {
        if ( !result.ContainsKey(RESULT_KEY) )
        {
            return false;
        }

        return (bool)result[RESULT_KEY];
    }

    public static bool CheckMaintenance( Hashtable result)
    {
        // Without a maintenance block, any stored maintenance info is reset so that an earlier
        // notice does not linger.
        if ( !result.ContainsKey(MAINTENANCE_KEY) )
        {
            MonoSingleton<UserDataModel>.GetInstance.CurrentMaintenanceInfo.Reset();
            return false;
        }

        MonoSingleton<UserDataModel>.GetInstance.CurrentMaintenanceInfo.IsMaintenance = true;

        Hashtable maint = (Hashtable)result[MAINTENANCE_KEY];
        // Both times must match this exact pattern in the invariant culture; ParseExact throws on
        // anything else.
        MonoSingleton<UserDataModel>.GetInstance.CurrentMaintenanceInfo.maintenanceStartTime = DateTime.ParseExact(maint[MAINTENANCE_START_KEY].ToString(), "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
        MonoSingleton<UserDataModel>.GetInstance.CurrentMaintenanceInfo.maintenanceEndTime = DateTime.ParseExact(maint[MAINTENANCE_END_KEY].ToString(), "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
        int typeGet = 0;
        // The type and display flag are stored only when they parse as numbers; otherwise the
        // previous values stay.
        if (int.TryParse(maint[MAINTENANCE_TYPE_KEY].ToString(), out typeGet))
        {
            MonoSingleton<UserDataModel>.GetInstance.CurrentMaintenanceInfo.type = typeGet;
        }

        typeGet = 0;
        if (int.TryParse(maint[MAINTENANCE_DISP_KEY].ToString(), out typeGet))
        {
            MonoSingleton<UserDataModel>.GetInstance.CurrentMaintenanceInfo.term_disp_flg = typeGet;
        }

        MonoSingleton<UserDataModel>.GetInstance.CurrentMaintenanceInfo.message = maint[MAINTENANCE_MSG_KEY].ToString();

        bool isAdmin = false;
        if (bool.TryParse(maint[MAINTENANCE_ADMIN_KEY].ToString(), out isAdmin))
        {
            MonoSingleton<UserDataModel>.GetInstance.CurrentMaintenanceInfo.is_admin = isAdmin;
        }

        // Admins get false and carry on normally, although IsMaintenance and the times stay
        // recorded.
        if (isAdmin) return false;

        return true;

    }

    /// <summary>
    /// Adds the seconds to the Unix epoch and then adds nine hours; the result keeps
    /// DateTimeKind.Utc. For example, 0 becomes 1970-01-01 09:00:00.
    /// </summary>
    public static DateTime UnixTimeStampToDateTime( double unixTimeStamp )
    {
        System.DateTime baseTimeStamp = new DateTime(1970,1,1,0,0,0,0,System.DateTimeKind.Utc);
        System.DateTime targetTimeStamp = baseTimeStamp.AddSeconds(unixTimeStamp);

        System.DateTime targetTimeStampJst = targetTimeStamp.AddHours(9.0d);
        return targetTimeStampJst;
    }

    public static DateTime GetCurrentServerTime()
    {
        // Server time is the last server timestamp plus the seconds elapsed locally since it
        // arrived. A stamp of 1000 received at realtime 50 gives 1030 at realtime 80. Before any
        // timestamp arrives, both stored values are 0, so this is just the seconds since startup.
        double remoteTimeNow = Time.realtimeSinceStartup - SinceStartTimeStamp + TimeStamp;
        return UnixTimeStampToDateTime(remoteTimeNow);
    }

    public static string GetCurrentServerTimeString()
    {
        return GetCurrentServerTime().ToString("yyyy-MM-dd HH:mm:ss");
    }

    public static long GetCurrentServerTimeStamp()
    {
        // The same estimate as GetCurrentServerTime, truncated to whole seconds and without the
        // nine-hour shift.
        return (long)(Time.realtimeSinceStartup - SinceStartTimeStamp + TimeStamp);
    }

}
