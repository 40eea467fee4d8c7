using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;

// Starts the game as the Player does, on a fresh data folder, with the game's and the plug-ins' static state as at
// first start, and the server stand-in running.
public static class GameRun
{
    static GameServer server;
    static Dictionary<FieldInfo, object> statics;
    public static string DataDir;

    static IEnumerable<FieldInfo> StaticFields()
    {
        foreach (Assembly a in new[] { typeof(MenuInstantiator).Assembly, typeof(AndroidToast).Assembly })
            foreach (Type t in a.GetTypes().Where(t => !t.IsGenericTypeDefinition))
            {
                RuntimeHelpers.RunClassConstructor(t.TypeHandle);
                foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                    if (!f.IsLiteral && !f.IsInitOnly) yield return f;
            }
    }

    static object Copy(object v) { return v is Array ? ((Array)v).Clone() : v; }

    // A clean device: engine reset, game statics restored, empty data folder; keepData keeps the folder (a restart).
    public static void Fresh(bool keepData = false)
    {
        if (statics == null) statics = StaticFields().ToDictionary(f => f, f => Copy(f.GetValue(null)));
        else foreach (var s in statics) s.Key.SetValue(null, Copy(s.Value));
        if (!keepData || DataDir == null)
        {
            DataDir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("GAME_CLOUD_DIR", Path.Combine(DataDir, "cloud"));
        }
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", Path.Combine(DataDir, "device"));
        if (server == null)
        {
            server = new GameServer(Path.Combine(AppContext.BaseDirectory, "AssetBundles"), Path.Combine(Path.GetTempPath(), "game-test-server"));
            Environment.SetEnvironmentVariable("GAME_SERVER", "127.0.0.1:" + server.Start());
        }
        Host.Reset();
        Scenes.Register();
    }

    // The Player's start: the menu scene, then three seconds of play.
    public static void StartMenu(bool keepData = false)
    {
        Fresh(keepData);
        Host.LoadScene(0);
        Host.RunSeconds(3);
    }

    public static void Click(string path) { Program.Tap(path); }

    // The active Text at that path (as the Player's screen command shows it).
    public static string Text(string path) { return Program.Component<UnityEngine.UI.Text>(path).text; }

    // What the game prints while act runs (the plug-in stand-ins print each call they get).
    public static string Printed(Action act)
    {
        TextWriter old = Console.Out;
        StringWriter w = new StringWriter();
        Console.SetOut(w);
        try { act(); } finally { Console.SetOut(old); }
        return w.ToString();
    }

    public static bool Shown(string name)
    {
        GameObject g = GameObject.Find(name);
        return g != null && g.activeInHierarchy;
    }
}
