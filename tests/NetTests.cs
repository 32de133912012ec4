/*
 * Checks how NetApiManager reads server answers and how models load from decoded JSON. Static
 * checks get hand-built hashtables. The call tests boot the game and wait on the manager's result
 * event or the request callback, stepping frames with Player.RunUntil. The account tests start
 * from FreshAccount, an empty data folder after a player reset, then reload through Player.Reset
 * to separate what PlayerPrefs keep from what lives only in memory.
 */
using System.Collections;
using System.IO;
using HTTP;
using Models;
using UnityEngine;
using Xunit;

public class NetTests
{
    [Theory]
    [InlineData("{\"result\":true}", true)]
    [InlineData("{\"result\":false}", false)]
    [InlineData("{\"data\":{}}", false)]
    public void AnAnswerSucceedsOnlyWithResultTrue(string json, bool ok)
    {
        // An answer without a result key counts as a failure, just like false.
        Assert.Equal(ok, NetApiManager.CheckResult(JsonSerializer.Decode<Hashtable>(json)));
    }

    [Theory]
    [InlineData("system/ping", true, NetApiConst.NET_RESULT_SUCCESS)]
    [InlineData("no/such_api", true, NetApiConst.NET_REQUEST_FAIL)]
    [InlineData("user/get", false, 100001)]
    public void ACallEndsInSuccessAFailedRequestOrTheServersErrorCode(string api, bool loggedIn, int code)
    {
        TestGame.Boot();
        if (!loggedIn)
        {
            // An empty session sends the call unauthenticated, so the server answers with its own
            // error code.
            MonoSingleton<UserDataModel>.GetInstance.userAccount.session = string.Empty;
        }
        int? result = null;
        NetApiManager net = MonoSingleton<NetApiManager>.GetInstance;
        // Boot makes calls of its own, so the handler leaves result unchanged for any other url
        // and records only the call under test.
        net.ApiResultEvent += (url, r, data, request) => result = url == api ? r : result;
        net.StartApi(api, null);
        // Waits up to 3,000 frames for the answer; a result still null at the end fails the test.
        Assert.True(Player.RunUntil(() => result != null, 3000));
        Assert.Equal(code, result);
    }

    [Theory]
    [InlineData("system/ping", true)]
    [InlineData("no/such_api", false)]
    public void OnlyA200AnswerPassesTheStatusCheck(string api, bool ok)
    {
        TestGame.Boot();
        HTTP.Request request = new HTTP.Request("POST", "http://gameapi.example/" + api);
        bool done = false;
        request.Send(r => done = true);
        Assert.True(Player.RunUntil(() => done, 3000));
        // The check reads the finished request: the ping answers OK and an unknown path does not.
        Assert.Equal(ok, NetApiManager.CheckStatus(request));
    }

    /// <summary>
    /// The cases straddle 0.0.26, which returns 0 while 0.0.27 returns 1 and 0.0.25 returns 0.
    /// Parts compare as numbers, so 0.0.100 is newer even though it sorts before 0.0.26 as text.
    /// </summary>
    [Theory]
    [InlineData("0.0.26", 0)]
    [InlineData("0.0.27", 1)]
    [InlineData("0.1.0", 1)]
    [InlineData("0.0.100", 1)]
    [InlineData("0.0.25", 0)]
    [InlineData("1", 1)]
    [InlineData("0.0", 0)]
    [InlineData("0.0.2a7", 1)]
    [InlineData("0.0.beta", 0)]
    [InlineData(null, -1)]
    public void TheServersVersionIsComparedPartByPartAsNumbers(string version, int expected)
    {
        Hashtable answer = new Hashtable();
        if (version != null)
        {
            answer["version"] = version;
        }
        // -1 marks an answer without a version, and then the stored info is not checked.
        Assert.Equal(expected, NetApiManager.CheckVersion(answer));
        CurrentVersionInfoModel info = MonoSingleton<UserDataModel>.GetInstance.CurrentVersionInfo;
        if (expected >= 0)
        {
            Assert.Equal(expected == 1, info.HasNewVersion);
            // A newer version is stored with its text; otherwise the stored version is emptied.
            Assert.Equal(expected == 1 ? version : string.Empty, info.new_version);
        }
    }

    [Theory]
    [InlineData(NetApiConst.NET_RESULT_SUCCESS, false)]
    [InlineData(NetApiConst.NET_ERROR_RETRY_START, false)]
    [InlineData(NetApiConst.NET_ERROR_STATUS, true)]
    [InlineData(NetApiConst.NET_REQUEST_FAIL, false)]
    [InlineData(NetApiConst.NET_ERROR_NOT_ENOUGH_MONEY, false)]
    public void OnlyTheCodesBetween100And999AreRetried(int code, bool retry)
    {
        // Of these codes only the status error allows a retry; success, the retry start code, a
        // failed request and not enough money do not.
        Assert.Equal(retry, NetApiConst.CanRetry(code));
    }

    [Fact]
    public void LoadDataBuildsNestedModelsAndListsAndSkipsUnknownKeys()
    {
        ShopResult shop = new ShopResult();
        // The pre-filled entry shows that a list in the answer replaces the field rather than
        // adding to it.
        shop.item = new System.Collections.Generic.List<PlayerItemModel> { new PlayerItemModel() };
        shop.LoadData(JsonSerializer.Decode<Hashtable>(
            "{\"consume_item\":{\"item_id\":\"I9000001\",\"num\":120}," +
            "\"item\":[{\"item_id\":\"I9000002\",\"num\":5,\"effect\":[{\"effect_type\":2,\"effect_value\":30}]}]," +
            "\"Result\":[{\"effect_type\":101,\"before\":1,\"after\":3},{\"effect_type\":102}],\"unknown\":1}"));
        // The "Result" key fills the result field, including the second entry that has only its
        // type, and the unknown key is skipped without error.
        Assert.Equal("I9000001", shop.consume_item.item_id);
        Assert.Equal(120, shop.consume_item.num);
        PlayerItemModel item = Assert.Single(shop.item);
        Assert.Equal("I9000002", item.item_id);
        Assert.Equal(30, Assert.Single(item.effect).effect_value);
        Assert.Equal(new[] { 101, 102 }, shop.result.ConvertAll(x => x.effect_type));
        Assert.Equal(3, shop.result[0].after);

        SystemMessageModel message = new SystemMessageModel();
        message.LoadData(JsonSerializer.Decode<Hashtable>("{\"disp_area\":1,\"message_list\":[\"a\",\"b\"]}"));
        Assert.Equal(new[] { "a", "b" }, message.message_list);

        UserInfoModel user = new UserInfoModel();
        // 5000000000 is above the int range, so the long field must keep all of it.
        user.LoadData(JsonSerializer.Decode<Hashtable>("{\"level\":7,\"last_recover_date\":5000000000}"));
        Assert.Equal(7, user.level);
        Assert.Equal(5000000000L, user.last_recover_date);

        StageListModel stage = new StageListModel();
        stage.LoadData(JsonSerializer.Decode<Hashtable>("{\"user_average_time\":2.5}"));
        Assert.Equal(2.5f, stage.user_average_time);
    }

    [Theory]
    [InlineData("{\"uuid\":\"u1\"}")]
    [InlineData("{\"password\":\"p1\"}")]
    public void ANewUserNeedsBothUuidAndPassword(string json)
    {
        UserAccount account = FreshAccount();
        // Either key alone fails, and nothing is stored: no account is created and no uuid is
        // saved.
        Assert.False(account.SetNewUserInfo(JsonSerializer.Decode<Hashtable>(json)));
        Assert.False(account.isCreated());
        Assert.Equal(string.Empty, PlayerPrefs.GetString("uuid", string.Empty));
    }

    [Fact]
    public void TheAccountIsKeptInPlayerPrefsAndTheSessionInMemoryOnly()
    {
        UserAccount account = FreshAccount();
        Assert.True(account.SetNewUserInfo(JsonSerializer.Decode<Hashtable>("{\"uuid\":\"u1\",\"password\":\"p1\"}")));
        Assert.True(account.isCreated());
        Assert.True(account.SetLoginInfo(JsonSerializer.Decode<Hashtable>("{\"session\":\"s1\",\"is_admin\":true,\"support_code\":\"SC1\"}")));
        Assert.True(account.isLogin());
        // A login answer without a session fails and leaves the current session and admin flag as
        // they were.
        Assert.False(account.SetLoginInfo(JsonSerializer.Decode<Hashtable>("{\"is_admin\":false}")));
        Assert.Equal("s1", account.session);
        Assert.True(account.is_admin);
        // A session alone succeeds and resets the admin flag, but keeps the earlier support code.
        Assert.True(account.SetLoginInfo(JsonSerializer.Decode<Hashtable>("{\"session\":\"s2\"}")));
        Assert.False(account.is_admin);
        Assert.Equal("SC1", account.support_code);
        // New user info ends the current login.
        Assert.True(account.SetNewUserInfo(JsonSerializer.Decode<Hashtable>("{\"uuid\":\"u2\",\"password\":\"p2\"}")));
        Assert.False(account.isLogin());

        // After a reset only what was written to PlayerPrefs comes back: the second uuid and
        // password and the support code, but no session.
        Player.Reset();
        UserAccount restarted = new UserAccount();
        restarted.LoadData();
        Assert.Equal(new[] { "u2", "p2", "SC1" }, new[] { restarted.auth_uuid, restarted.password, restarted.support_code });
        Assert.True(restarted.isCreated());
        Assert.False(restarted.isLogin());

        // ClearAll removes the saved data as well, so reloading finds no account and an empty
        // password.
        restarted.ClearAll();
        Player.Reset();
        restarted.LoadData();
        Assert.False(restarted.isCreated());
        Assert.Equal(string.Empty, restarted.password);
    }

    private static UserAccount FreshAccount()
    {
        Player.Reset();
        // A new temporary folder per account, so no data from another test is read.
        Application.persistentDataPath = Directory.CreateTempSubdirectory("game").FullName;
        UserAccount account = new UserAccount();
        account.LoadData();
        return account;
    }
}
