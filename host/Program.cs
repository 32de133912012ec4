// The start: the Unity player's part. Starts the game server stand-in in-process (its accounts kept
// in GAMESERVER_STATE, default ./gameserver.json) and points the game at it (http_proxy, unless
// already set), registers the scenes and prefabs, loads TopScene, then reads the user's actions
// from standard input, one a line. After each action it runs the frames the game needs and prints
// what the screen shows.
//
// Actions (screen points are pixels of the 1280x720 screen, origin bottom-left):
//   tap <Object>[#n] [<Method>]  the n-th (default first) active object of that name (a clone
//                                matches without "(Clone)") gets the message (default OnClick,
//                                as an NGUI button sends it; a wired button calls its target)
//   type <Object> <text>         sets the text of that object's label (an NGUI input field)
//   press x y [x2 y2]            one or two fingers go down there and are held
//   move x y [x2 y2]             the held fingers move there
//   release                      the fingers are lifted
//   click <text>[#n]             clicks the n-th (default first) control of the debug menu
//                                with that text
//   wait <seconds>               lets that much game time pass
//   frames <n>                   runs exactly n frames (1/30 s each) and nothing more
//   show                         prints the screen again
//   quit                         ends (so does the end of the input)
// Lines that are empty or start with # are skipped. A long press in the upper-left corner opens
// the debug menu: press 20 600, wait 1, release.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public static class Program
{
    private const int QuietFrames = 30;
    private const int TouchFrames = 3;
    private const int MaxFrames = 900;
    private const int MaxWaitMilliseconds = 30000;

    public static void Main()
    {
        if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("http_proxy")))
        {
            if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("GAMESERVER_STATE")))
            {
                Environment.SetEnvironmentVariable("GAMESERVER_STATE", System.IO.Path.GetFullPath("gameserver.json"));
            }
            Environment.SetEnvironmentVariable("http_proxy", GameServer.StandIn.Start());
        }
        Register();
        Application.LoadLevel(Constants.Scene_Top);
        Settle(QuietFrames);
        Console.Write(Printer.Print());

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#"))
            {
                continue;
            }
            string[] parts = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            string rest = line.Substring(parts[0].Length).Trim();
            Console.WriteLine();
            Console.WriteLine("> " + line);
            switch (parts[0])
            {
                case "tap":
                    GameObject go = Find(parts.Length > 1 ? parts[1] : "");
                    if (go == null)
                    {
                        Console.WriteLine("no active object " + rest);
                        continue;
                    }
                    go.SendMessage(parts.Length > 2 ? parts[2] : "OnClick");
                    Settle(QuietFrames);
                    break;
                case "type":
                    GameObject field = Find(parts.Length > 1 ? parts[1] : "");
                    UILabel label = field != null ? field.GetComponent<UILabel>() : null;
                    if (label == null)
                    {
                        Console.WriteLine("no active label " + rest);
                        continue;
                    }
                    label.text = rest.Substring(parts[1].Length).Trim();
                    Settle(QuietFrames);
                    break;
                case "press":
                case "move":
                    Input.SetTouches(Points(parts));
                    Settle(TouchFrames);
                    break;
                case "release":
                    Input.SetTouches();
                    Settle(TouchFrames);
                    break;
                case "click":
                    int nth;
                    string text = Nth(rest, out nth);
                    GUILayout.Click(text, nth);
                    Settle(QuietFrames);
                    break;
                case "wait":
                    Frames((int)Math.Round(float.Parse(rest, CultureInfo.InvariantCulture) * 30f));
                    Settle(QuietFrames);
                    break;
                case "frames":
                    Frames(int.Parse(rest));
                    break;
                case "show":
                    break;
                case "quit":
                    return;
                default:
                    Console.WriteLine("unknown action: " + parts[0]);
                    continue;
            }
            Console.Write(Printer.Print() + Printer.Outside());
        }
    }

    /// <summary>
    /// The build settings (TopScene first, as LoadLevel(0) expects) and the prefabs.
    /// </summary>
    public static void Register()
    {
        Player.RegisterScene(Constants.Scene_Top, TopScene.Build);
        Player.RegisterScene(Constants.Scene_Main, MainScene.Build);
        Player.RegisterScene(Constants.Scene_Loading, LoadingScene.Build);
        CameraScene.Register();
        Player.RegisterScene(Constants.Scene_Crop, CropScene.Build);
        Player.RegisterScene(Constants.Scene_Studio, StudioScene.Build);
        Player.RegisterScene(Constants.Scene_Maintenance, MaintenanceScene.Build);
        Prefabs.Register();
        StudioScene.RegisterPackages();
    }

    /// <summary>
    /// Runs frames until nothing has been pending for the given number of frames in a row: no API
    /// call queued or running, no download, no scene load, fade or menu animation under way, no
    /// bundle download, no web page loading. At most MaxFrames.
    /// </summary>
    public static void Settle(int quietFrames)
    {
        int quiet = 0;
        System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
        for (int i = 0; i < MaxFrames && quiet < quietFrames && clock.ElapsedMilliseconds < MaxWaitMilliseconds; i++)
        {
            Frames(1);
            if (HTTP.Request.Pending > 0 || WWW.Pending > 0)
            {
                // A frame spent waiting for the server's answer or a download does not count (a
                // slow machine).
                i--;
                System.Threading.Thread.Sleep(2);
            }
            quiet = Busy() ? 0 : quiet + 1;
        }
    }

    /// <summary>
    /// Runs n frames; when one loads another scene, the last screen of the scene it left is
    /// printed, so passing scenes (the boot gauge) are seen.
    /// </summary>
    public static void Frames(int n)
    {
        for (int i = 0; i < n; i++)
        {
            string scene = Application.loadedLevelName;
            string screen = scene.Length > 0 ? Printer.Print() : null;
            Player.Frame();
            if (screen != null && Application.loadedLevelName != scene)
            {
                Console.WriteLine(screen);
            }
        }
    }

    private static bool Busy()
    {
        if (WWW.Pending > 0 || (NetApiManager.HasInstance() && (NetApiManager.GetInstance.IsRuning || NetApiManager.GetInstance.GetRemainTaskCount() > 0)))
        {
            return true;
        }
        if ((WorldLoader.HasInstance() && !WorldLoader.GetInstance.IsReady) || (ScreenTransition.HasInstance() && ScreenTransition.GetInstance.IsInTransition))
        {
            return true;
        }
        if (NavMenuManager.HasInstance() && NavMenuManager.GetInstance.IsPlayingAnim)
        {
            return true;
        }
        AssetBundleDownloader downloader = UnityEngine.Object.FindObjectOfType<AssetBundleDownloader>();
        UniWebView web = UnityEngine.Object.FindObjectOfType<UniWebView>();
        return (downloader != null && !downloader.IsDone) || (web != null && !web.IsShown && web.LoadedText == null);
    }

    /// <summary>
    /// The n-th active object named name (or name + "(Clone)") on screen, given as name or name#n.
    /// </summary>
    public static GameObject Find(string target)
    {
        int n;
        target = Nth(target, out n);
        List<GameObject> found = new List<GameObject>();
        foreach (GameObject root in Printer.Roots())
        {
            Collect(root, target, found);
        }
        return n >= 1 && n <= found.Count ? found[n - 1] : (n == 1 ? GameObject.Find(target) : null);
    }

    /// <summary>
    /// Splits name#n into name and n (1 when no number follows).
    /// </summary>
    private static string Nth(string target, out int n)
    {
        int hash = target.LastIndexOf('#');
        if (hash > 0 && int.TryParse(target.Substring(hash + 1), out n))
        {
            return target.Substring(0, hash);
        }
        n = 1;
        return target;
    }

    private static void Collect(GameObject go, string name, List<GameObject> found)
    {
        if (!go.activeSelf)
        {
            return;
        }
        if (go.name == name || go.name == name + "(Clone)")
        {
            found.Add(go);
        }
        foreach (Transform child in go.transform)
        {
            Collect(child.gameObject, name, found);
        }
    }

    private static Vector2[] Points(string[] parts)
    {
        List<Vector2> points = new List<Vector2>();
        for (int i = 1; i + 1 < parts.Length; i += 2)
        {
            points.Add(new Vector2(float.Parse(parts[i], CultureInfo.InvariantCulture), float.Parse(parts[i + 1], CultureInfo.InvariantCulture)));
        }
        return points.ToArray();
    }
}
