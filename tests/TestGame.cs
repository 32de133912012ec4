using System;
using System.IO;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the game as the start does: the server stand-in on loopback with http_proxy pointing the
/// game at it, the host's scenes and prefabs, frames until the game settles.
/// </summary>
public static class TestGame
{
    private static bool registered;

    public static GameServer.ServerState Server
    {
        get { return GameServer.StandIn.State; }
    }

    /// <summary>
    /// A fresh engine on the given data folder (null: a new install) with the given scene loaded.
    /// </summary>
    public static void Load(string scene, string dataPath = null)
    {
        if (!registered)
        {
            if (Environment.GetEnvironmentVariable("GAME_RESOURCES_PATH") == null)
            {
                Environment.SetEnvironmentVariable("GAME_RESOURCES_PATH", Path.Combine(SourceFolder(), "..", "Resources"));
            }
            Environment.SetEnvironmentVariable("http_proxy", GameServer.StandIn.Start());
            Program.Register();
            registered = true;
        }
        Player.Reset();
        Application.persistentDataPath = dataPath ?? Directory.CreateTempSubdirectory("game").FullName;
        Application.LoadLevel(scene);
        Settle();
    }

    /// <summary>
    /// Starts from TopScene and boots into MainScene.
    /// </summary>
    public static void Boot(string dataPath = null)
    {
        Load(Constants.Scene_Top, dataPath);
        if (Application.loadedLevelName != Constants.Scene_Main)
        {
            throw new Exception("boot ended in " + Application.loadedLevelName + "\n" + Printer.Print());
        }
    }

    private static string SourceFolder([System.Runtime.CompilerServices.CallerFilePath] string path = "")
    {
        return Path.GetDirectoryName(path);
    }

    public static void Settle()
    {
        Program.Settle(30);
    }

    /// <summary>
    /// Sends the message (OnClick by default) to the named active object, as the start's tap does.
    /// </summary>
    public static void Tap(string name, string method = "OnClick")
    {
        GameObject go = Program.Find(name);
        if (go == null)
        {
            throw new Exception("no active " + name + "\n" + Printer.Print());
        }
        go.SendMessage(method);
        Settle();
    }

    public static string Screen
    {
        get { return Printer.Print(); }
    }
}
