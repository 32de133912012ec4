using System.Collections;
using System.IO;
using Models;
using UnityEngine;
using Xunit;

public class BootTests
{
    [Fact]
    public void NewInstallCreatesTheUserLoadsDataAndBundlesThenASecondStartLogsIn()
    {
        string data = Directory.CreateTempSubdirectory("game").FullName;
        TestGame.Boot(data);
        string uuid = PlayerPrefs.GetString("uuid", "");
        Assert.NotEqual("", uuid);
        Assert.NotNull(TestGame.Server.FindUser(uuid));
        UserDataModel model = MonoSingleton<UserDataModel>.GetInstance;
        Assert.True(model.userAccount.isLogin());
        Assert.NotEmpty(model.newslist.NewsList);
        Assert.Equal(2, AssetBundleManager.GetAllLoadedBundleContainers().Length);
        Assert.Contains("MainScene", TestGame.Screen);

        TestGame.Boot(data);
        Assert.Equal(uuid, PlayerPrefs.GetString("uuid", ""));
        Assert.True(MonoSingleton<UserDataModel>.GetInstance.userAccount.isLogin());
    }

    [Fact]
    public void AFailedCallOpensTheErrorDialogWhoseOKReloadsTheTopScene()
    {
        string data = Directory.CreateTempSubdirectory("game").FullName;
        TestGame.Boot(data);
        TestGame.Server.FindUser(PlayerPrefs.GetString("uuid", "")).Password = "moved";
        TestGame.Load(Constants.Scene_Top, data);
        AssetBundleSceneController top = Object.FindObjectOfType<AssetBundleSceneController>();
        Assert.Contains("TextLabel: \"" + Localization.Get("AssetBundle_NetError"), TestGame.Screen);

        TestGame.Tap("BtnOK");
        Assert.Equal(Constants.Scene_Top, Application.loadedLevelName);
        Assert.NotSame(top, Object.FindObjectOfType<AssetBundleSceneController>());
        Assert.Contains("OKWindow", TestGame.Screen);
    }
}
