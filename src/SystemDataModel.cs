/*
 * Stores server-provided system settings as strings and reads them through the SystemDataType
 * enum. The constructor maps each enum value to its key name in the server data; LoadData replaces
 * the stored values with a response, and LoadDummyData with fixed values. The getters translate
 * the enum to its key name and return a fallback when the key is missing or its text does not
 * parse. Either loader must run before reading, or every getter returns its fallback.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SystemDataModel
{
    // システムデータのキー定義
    public enum SystemDataType
    {
        AP_RECOV_SEC = 1,
        AP_RECOV_PNT = 2,
        PRT_LMT_CNT = 3,
        INFO_VIEW_MAX = 4,
        QUEST_TIME_LIMIT = 5,
    }

    /// <summary>
    /// Every enum member has an entry here, so the lookups through it in the getters do not throw.
    /// </summary>
    private Dictionary<SystemDataType, string> SysdataKeys;
    /// <summary>
    /// Holds the raw values as text under their server key names; parsing happens only when a
    /// getter is called.
    /// </summary>
    private Dictionary<string, string> SystemData;

	public SystemDataModel()
	{
        SysdataKeys = new Dictionary<SystemDataType, string>(){
            {SystemDataType.AP_RECOV_SEC, "ap_rcover_second"},
            {SystemDataType.AP_RECOV_PNT, "ap_recover_point"},
            {SystemDataType.PRT_LMT_CNT, "present_limit_count"},
            {SystemDataType.INFO_VIEW_MAX, "information_max_view_count"},
            {SystemDataType.QUEST_TIME_LIMIT, "answer_time_limit"},
        };

        SystemData = new Dictionary<string, string>();
	}

    /// <summary>
    /// WebAPI結果から情報を取得
    /// </summary>
    /// <param name="data"></param>
    public void LoadData(Hashtable data)
    {
        // Clearing first makes each load a full replacement, so keys absent from the new data no
        // longer report as present.
        SystemData.Clear();
        foreach (DictionaryEntry item in data)
        {
            SystemData.Add(item.Key.ToString(), item.Value.ToString());
        }
    }
    /// <summary>
    /// ダミーデータにするとき用
    /// </summary>
    public void LoadDummyData()
    {
        SystemData.Clear();
        SystemData.Add(SysdataKeys[SystemDataType.AP_RECOV_SEC], "60");
        SystemData.Add(SysdataKeys[SystemDataType.AP_RECOV_PNT], "10");
        SystemData.Add(SysdataKeys[SystemDataType.PRT_LMT_CNT], "50");
        SystemData.Add(SysdataKeys[SystemDataType.INFO_VIEW_MAX], "5");
        SystemData.Add(SysdataKeys[SystemDataType.QUEST_TIME_LIMIT], "60");
    }
    /// <summary>
    /// 設定情報があるかどうか
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    public bool HasData(SystemDataType key)
    {
        // Checks the mapped key name, so presence depends on the server using exactly that name.
        return SystemData.ContainsKey(SysdataKeys[key]);
    }
    /// <summary>
    /// int型の値を取得
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    public int GetIntValue(SystemDataType key)
    {
        if (!HasData(key))
        {
            // Missing and unparsable values both return Constants.RET_NO_DATA: "60" gives 60,
            // while "abc" gives RET_NO_DATA.
            return Constants.RET_NO_DATA;
        }
        int value = 0;
        if( !int.TryParse(SystemData[SysdataKeys[key]], out value ) )
        {
            return Constants.RET_NO_DATA;
        }
        return value;
    }
    /// <summary>
    /// 文字列型の値を取得
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    public string GetStringValue(SystemDataType key)
    {
        if (!HasData(key))
        {
            return string.Empty;
        }

        // Returns the stored text as is; a missing key gives string.Empty.
        return SystemData[SysdataKeys[key]];
    }
    /// <summary>
    /// 浮動小数の値を取得
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    public float GetFloatValue(SystemDataType key)
    {
        if (!HasData(key))
        {
            // -1f marks a missing key or text that does not parse as a float; "1.5" gives 1.5f.
            return -1f;
        }
        float value = 0f;
        if (!float.TryParse(SystemData[SysdataKeys[key]], out value))
        {
            return -1f;
        }
        return value;
    }
}
