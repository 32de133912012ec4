/*
 * Central table of server API paths, request parameter keys and integer result codes shared by the
 * networking classes. Paths are relative: Request prefixes them with its base address, and
 * ApiDataController switches on the same constants to route results, so a path must be identical
 * in both places. Result codes fall into ranges that CanRetry and IsAPIError classify: 0 is
 * success, 101–104 are set by NetApiManager from local checks of the response, 999 marks a
 * transport failure, and larger values come from the server's error code field.
 */
using UnityEngine;

public static class NetApiConst {
    public const string API_CREATE_USER = "user/create";
    public const string API_INHERIT_USER = "migration/apply";
    public const string API_LOGIN_USER = "auth/login";
    public const string API_MIGRATION_GET = "migration/get";
    public const string API_MIGRATION_RESET = "migration/reset";

    public const string API_USER_GET = "user/get";

    public const string API_BLACKLIST_ADD = "black_list/add";
    public const string API_BLACKLIST_REMOVE = "black_list/remove";
    public const string API_BLACKLIST_GET = "black_list/get";
    public const string API_ITEM_GET = "item/get";
    public const string API_ITEM_USE = "item/apply";
    public const string API_PRESENT_GET = "present/get";
    public const string API_PRESENT_RECEIVE_ALL = "present/receive_all";
    public const string API_MEDAL_GET = "medal/get";
    public const string API_SYSTEM_PING = "system/ping";
    public const string API_SYSTEM_CONFIG = "system/config";
    public const string API_LOGIN_BONUS_GET = "login_bonus/get";
    public const string API_CAMPAIGN_GET = "campaign/get";
    public const string API_CAMPAIGN_INPUT = "campaign/input";
    public const string API_INVITE_GET = "invite/get";
    public const string API_INVITE_INPUT = "invite/input";
    public const string API_INVITE_REWARD = "invite/reward";
    public const string API_TUTORIAL_SET = "tutorial/set";
    public const string API_FRIEND_GET = "friend/get";
    public const string API_FRIEND_REQUEST = "friend/request";
    public const string API_FRIEND_CANCEL = "friend/cancel";
    public const string API_FRIEND_ACCEPT = "friend/accept";
    public const string API_FRIEND_REFUSE = "friend/refuse";
    public const string API_FRIEND_REMOVE = "friend/remove";
    public const string API_MASTER_OBJECT = "master/object";
    public const string API_MASTER_BANNER = "master/banner";
    public const string API_MASTER_STORE = "master/store";

    public const string API_MESSAGE_GET = "system_message/get";

    public const string API_SHOP_GET = "shop/get";
    public const string API_SHOP_BUY = "shop/buy";

    public const string API_GACHA_PLAY = "gacha/play";
    public const string API_GACHA_GET = "gacha/get";

    public const string API_STORE_BUY = "store/buy";
    public const string API_STORE_CHECK = "store/check";

    /// <summary>
    /// Text endpoints fetched at startup; each response is loaded into the matching sysTexts entry
    /// of UserDataModel.
    /// </summary>
    public const string API_SCT_TEXT = "text/specified_commercial_transactions";
    public const string API_TERM_TEXT = "text/terms_of_service";
    public const string API_PRIVACY_TEXT = "text/privacy_policy";
    public const string API_FUND_TEXT = "text/fund_settlement_method";

    public const string API_NEWS_GET = "news/get";
    public const string API_HELP_GET = "help/get";

    public const string API_DEBUG_CACHECLEAR = "debug/cache_clear";
    public const string API_DEBUG_ITEMGAIN = "debug/item_gain";
    public const string API_DEBUG_PRESENTSEND = "debug/present_send";
    public const string API_DEBUG_LEVELUP = "debug/level_up";
    public const string API_DEBUG_ACTIONPOINT = "debug/set_action_point";

    public const string API_DEBUG_LOGINRESET = "debug/login_reset";
    public const string API_DEBUG_CAMPAIGNRESET = "debug/campaign_code_reset";
    public const string API_DEBUG_INVITERESET = "debug/invite_reset";
    public const string API_DEBUG_TUTORIAL_RESET = "debug/tutorial_reset";
    public const string API_DEBUG_TUTORIAL_FINISH = "debug/tutorial_finish";

    /// <summary>
    /// Keys for the request Hashtables that NetApiManager serializes as the JSON body, so they must
    /// match the server's field names exactly.
    /// </summary>
    public const string PARAM_USER_NAME = "name";
    public const string PARAM_USER_UUID = "uuid";
    public const string PARAM_MIGRATE_CODE = "migrate_code";
    public const string PARAM_USER_PASS = "password";
    public const string PARAM_USER_SESSION = "session";
    public const string PARAM_USER_ADMIN = "is_admin";
    public const string PARAM_SUPPORT_CODE = "support_code";
    public const string PARAM_ITEM_ID = "item_id";
    public const string PARAM_ITEM_NUM = "num";
    public const string PARAM_MIGRATION_CODE = "code";
    public const string PARAM_MAX_ACTION_POINT = "max_action_point";
    public const string PARAM_LEVEL = "level";
    public const string PARAM_EXP = "exp";
    public const string PARAM_MINEXP = "min_exp";
    public const string PARAM_MAXEXP = "max_exp";
    public const string PARAM_OBJ_ID   = "object_id";
    public const string PARAM_ACTION_POINT = "action_point";
    public const string PARAM_TUTORIAL_STEP = "tutorial";
    public const string PARAM_TUTORIAL_FINISH = "finish_flg";

    public const string PARAM_SHOP_ID = "shop_id";
    public const string PARAM_GACHA_ID = "gacha_id";
    public const string PARAM_GACHA_COUNT = "draw_count";
    public const string PARAM_PLATFORM_ID = "platform_id";

    /// <summary>
    /// Success is 0; every other code passed to result listeners means the request failed in some
    /// way.
    /// </summary>
    public const int NET_RESULT_SUCCESS = 0;

    public const int NET_STATE_NEW_VERSION = 1;
    public const int NET_STATE_MAINTENANCE = 2;


    /// <summary>
    /// Exclusive lower bound for CanRetry; the codes set locally by NetApiManager, 101 to 104, sit
    /// just above it.
    /// </summary>
    public const int NET_ERROR_RETRY_START = 100;
    public const int NET_ERROR_STATUS = 101;
    public const int NET_ERROR_NO_JSON_DATA = 102;
    public const int NET_ERROR_NO_TIME_DATA = 103;
    public const int NET_ERROR_NO_VERSION_DATA = 104;
    /// <summary>
    /// NET_REQUEST_FAIL and NET_ERROR_API_CHECK_START share the value 999. A transport failure is
    /// therefore neither retryable, because CanRetry's upper bound is exclusive, nor an API error,
    /// because IsAPIError needs a larger value.
    /// </summary>
    public const int NET_REQUEST_FAIL = 999;
    public const int NET_ERROR_API_CHECK_START = 999;
    /// <summary>
    /// Used when the server reports failure without an error code; it is above 999, so IsAPIError
    /// treats it as a server error.
    /// </summary>
    public const int NET_ERROR_SERVER_UNKNOWN_ERROR = 9999;


    /// <summary>
    /// Server error codes like this reach listeners unchanged, because NetApiManager parses the
    /// response's error code field and forwards it as the result code.
    /// </summary>
    public const int NET_ERROR_NOT_ENOUGH_MONEY = 104001;

    /// <summary>
	/// 指定エラーコードがリトライ可能なエラーかどうか
	/// </summary>
	/// <param name="errorCode">エラーコード</param>
	/// <returns>trueの場合再リクエスト可能なエラー</returns>
    public static bool CanRetry(int errorCode)
    {
        // Both bounds are exclusive, so 101 through 998 return true, while 100, 999 and 0 return
        // false. For example, NET_ERROR_NO_JSON_DATA (102) is retryable.
        return (errorCode > NET_ERROR_RETRY_START &&
                errorCode < NET_REQUEST_FAIL);
    }

    /// <summary>
	/// サーバーからのエラーかどうか
	/// </summary>
	/// <param name="errorCode">エラーコード</param>
	/// <returns>trueの場合サーバーからのエラー</returns>
    public static bool IsAPIError(int errorCode)
    {
        // True only above 999, for example 9999 and 104001. Success (0), the local codes 101–104
        // and the transport failure 999 all return false.
        return (errorCode > NET_ERROR_API_CHECK_START);
    }
}
