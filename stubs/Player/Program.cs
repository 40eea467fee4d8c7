// Stand-in for the Unity player (Unity host): builds the menu scene, starts the game server's stand-in, runs the frame
// loop and turns typed commands (from a script file or standard input) into a player's taps and keys.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Program
{
    public static int Main(string[] args)
    {
        TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
        string dataDir = Environment.GetEnvironmentVariable("SERVER_DATA_DIR") ?? Path.Combine(Directory.GetCurrentDirectory(), "ServerData");
        GameServer server = null;                      // a GAME_SERVER given from outside is used as it is (no server of ours)
        if (Environment.GetEnvironmentVariable("GAME_SERVER") == null)
        {
            server = new GameServer(Path.Combine(AppContext.BaseDirectory, "AssetBundles"), dataDir);
            Environment.SetEnvironmentVariable("GAME_SERVER", "127.0.0.1:" + server.Start());
        }
        Host.Reset();
        Scenes.Register();
        Host.LoadScene(0);
        string line;
        while (!Host.QuitRequested && (line = input.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) continue;
            Console.WriteLine("> " + line);
            if (!Run(line)) break;
        }
        PlayerPrefs.Save();
        if (server != null) server.Stop();
        return 0;
    }

    // One command; false ends the run.
    public static bool Run(string line)
    {
        string[] w = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        string arg = w.Length > 1 ? line.Substring(w[0].Length).Trim() : "";                  // a path may hold spaces
        string path = w.Length > 2 ? string.Join(" ", w, 1, w.Length - 2) : "", last = w[w.Length - 1]; // PATH then a number
        try
        {
            switch (w[0])
            {
                case "wait": Host.RunSeconds(Number(arg)); break;
                case "click": Tap(arg); break;
                case "select": Component<Dropdown>(path).value = (int)Number(last); Host.RunFrame(); break;
                case "slide": Component<Slider>(path).value = Number(last); Host.RunFrame(); break;
                case "key": Host.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), arg, true)); Host.RunFrames(2); break;
                case "drag": Drag(path, Number(last)); break;
                case "press": case "release": Pointer(arg, w[0] == "press"); break;
                case "touch": Touch(w.Skip(1).Select(Number).ToArray()); break;
                case "fps": Host.DeviceFrameRate = (int)Number(arg); break;
                case "screen": Screen(); break;
                case "prefs": foreach (var p in Host.PlayerPrefsSnapshot()) Console.WriteLine(p.Key + " = " + p.Value); break;
                case "show": Show(arg); break;
                case "answer": if (!AndroidDialog.Answer((AndroidDialogResult)Enum.Parse(typeof(AndroidDialogResult), arg, true))) Console.WriteLine("no dialog waits for an answer"); Host.RunFrame(); break;
                case "quit": return false;
                default: Console.WriteLine("unknown command: " + w[0]); break;
            }
        }
        catch (Exception e)
        {
            Console.WriteLine("! " + e.Message);
        }
        return true;
    }

    static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    // Every live object, depth first, with its path from its root.
    public static IEnumerable<KeyValuePair<string, GameObject>> All()
    {
        foreach (GameObject root in Host.AllLiveObjects())
            foreach (var p in Walk(root.transform, root.name)) yield return p;
    }

    static IEnumerable<KeyValuePair<string, GameObject>> Walk(Transform t, string path)
    {
        yield return new KeyValuePair<string, GameObject>(path, t.gameObject);
        for (int i = 0; i < t.childCount; i++)
        {
            Transform c = t.GetChild(i);
            foreach (var p in Walk(c, path + "/" + c.name)) yield return p;
        }
    }

    // The first active object whose path is PATH or ends with "/PATH" and that carries T.
    public static T Component<T>(string path) where T : Component
    {
        foreach (var p in All())
            if (p.Value.activeInHierarchy && (p.Key == path || p.Key.EndsWith("/" + path)) && p.Value.GetComponent<T>() != null)
                return p.Value.GetComponent<T>();
        throw new Exception("no active " + typeof(T).Name + " at " + path);
    }

    // A tap: a Button runs its onClick, a Toggle flips; then a frame passes.
    public static void Tap(string path)
    {
        Selectable s = Component<Selectable>(path);
        if (s is Button) ((Button)s).OnPointerClick(null);
        else if (s is Toggle) ((Toggle)s).OnPointerClick(null);
        Host.RunFrame();
    }

    // Mouse down on the object's spot on screen (through the camera of highest depth that shows it), moved by dy pixels
    // over frames, then up.
    static void Drag(string path, float dy)
    {
        Transform t = Component<Transform>(path);
        Camera cam = null;
        foreach (Camera c in UnityEngine.Object.FindObjectsOfType<Camera>())
            if (c.enabled && c.gameObject.activeInHierarchy && Shows(c, t.position) && (cam == null || c.depth > cam.depth)) cam = c;
        if (cam == null) throw new Exception("no camera shows " + path);
        Vector3 start = ScreenPoint(cam, t.position);
        const int steps = 10;
        Host.SetMouse(0, true, start);
        Host.RunFrame();
        for (int i = 1; i <= steps; i++)
        {
            Host.SetMouse(0, true, start + new Vector3(0, dy * i / steps, 0));
            Host.RunFrame();
        }
        Host.SetMouse(0, false, start + new Vector3(0, dy, 0));
        Host.RunFrames(2);
    }

    // Fingers (X Y DX DY for each of one or two) put down, moved by DX, DY over frames and lifted; the first finger is also
    // the mouse, as on a device.
    static void Touch(float[] n)
    {
        const int steps = 10;
        for (int f = 0; f <= steps + 1; f++)
        {
            Touch[] touches = new Touch[n.Length / 4];
            for (int i = 0; i < touches.Length; i++)
            {
                Vector2 d = new Vector2(n[4 * i + 2], n[4 * i + 3]) / steps;
                touches[i] = new Touch { fingerId = i, position = new Vector2(n[4 * i], n[4 * i + 1]) + d * Math.Min(f, steps),
                    deltaPosition = f == 0 || f > steps ? new Vector2(0, 0) : d,
                    phase = f == 0 ? TouchPhase.Began : f > steps ? TouchPhase.Ended : TouchPhase.Moved };
            }
            Host.SetTouches(touches);
            Host.SetMouse(0, f <= steps, touches[0].position);
            Host.RunFrame();
        }
    }

    // A finger put down on the HUD object at PATH and kept there (its pointer-down handlers, e.g. the horn), or lifted.
    static void Pointer(string path, bool down)
    {
        foreach (Component c in Component<Transform>(path).GetComponents<Component>())
        {
            if (down && c is IPointerDownHandler) ((IPointerDownHandler)c).OnPointerDown(null);
            if (!down && c is IPointerUpHandler) ((IPointerUpHandler)c).OnPointerUp(null);
        }
        Host.RunFrame();
    }

    // Where a world point shows on screen through this camera (the inverse of Camera.ScreenPointToRay: its viewport
    // rect and aspect).
    static Vector3 ScreenPoint(Camera cam, Vector3 world)
    {
        Vector3 local = cam.transform.InverseTransformPoint(world);
        Rect r = cam.pixelRect;
        float nx, ny;
        if (cam.orthographic)
        {
            nx = local.x / (cam.orthographicSize * cam.aspect);
            ny = local.y / cam.orthographicSize;
        }
        else
        {
            float tan = (float)Math.Tan(cam.fieldOfView * 0.5f * Mathf.Deg2Rad);
            nx = local.x / (local.z * tan * cam.aspect);
            ny = local.y / (local.z * tan);
        }
        return new Vector3(r.x + (nx + 1) * 0.5f * r.width, r.y + (ny + 1) * 0.5f * r.height, 0);
    }

    // Whether the point lies in the camera's view (between its clip planes, inside its viewport).
    static bool Shows(Camera cam, Vector3 world)
    {
        float z = cam.transform.InverseTransformPoint(world).z;
        Vector3 p = ScreenPoint(cam, world);
        Rect r = cam.pixelRect;
        return z >= cam.nearClipPlane && z <= cam.farClipPlane && p.x >= r.x && p.x <= r.x + r.width && p.y >= r.y && p.y <= r.y + r.height;
    }

    // What is shown: every active Text and every active Button.
    static void Screen()
    {
        foreach (var p in All())
        {
            if (!p.Value.activeInHierarchy) continue;
            Text text = p.Value.GetComponent<Text>();
            if (text != null && text.enabled && !string.IsNullOrEmpty(text.text)) Console.WriteLine("text   " + p.Key + ": " + text.text.Replace("\n", " / "));
            Button b = p.Value.GetComponent<Button>();
            if (b != null && b.enabled) Console.WriteLine("button " + p.Key + (b.interactable ? "" : " (disabled)"));
            Toggle g = p.Value.GetComponent<Toggle>();
            if (g != null && g.enabled) Console.WriteLine("toggle " + p.Key + (g.isOn ? " [on]" : " [off]"));
        }
    }

    // One object: active state, then each component with its public values.
    static void Show(string path)
    {
        var found = All().FirstOrDefault(p => p.Key == path || p.Key.EndsWith("/" + path));
        if (found.Value == null)
        {
            Type statics = typeof(GameObject).Assembly.GetType("UnityEngine." + path);     // a static class such as RenderSettings (fog, ambient light)
            if (statics == null) Console.WriteLine("no object at " + path);
            else foreach (FieldInfo f in statics.GetFields(BindingFlags.Public | BindingFlags.Static)) Console.WriteLine("  " + f.Name + " = " + Describe(f.GetValue(null)));
            return;
        }
        GameObject g = found.Value;
        Console.WriteLine(found.Key + (g.activeSelf ? " active" : " inactive") + (g.activeInHierarchy ? "" : " (hidden)"));
        Console.WriteLine("  position " + g.transform.position + " euler " + g.transform.eulerAngles);
        foreach (Component c in g.GetComponents<Component>())
        {
            Console.WriteLine("  " + c.GetType().Name + (c is Behaviour && !((Behaviour)c).enabled ? " (disabled)" : ""));
            foreach (MemberInfo m in c.GetType().GetMembers(BindingFlags.Public | BindingFlags.Instance))
            {
                if (m.DeclaringType == typeof(Component) || m.DeclaringType == typeof(UnityEngine.Object) || m.DeclaringType == typeof(Behaviour) || m.DeclaringType == typeof(MonoBehaviour)) continue;
                object v;
                try
                {
                    if (m is FieldInfo) v = ((FieldInfo)m).GetValue(c);
                    else if (m is PropertyInfo && ((PropertyInfo)m).CanRead && ((PropertyInfo)m).GetIndexParameters().Length == 0) v = ((PropertyInfo)m).GetValue(c);
                    else continue;
                }
                catch { continue; }
                Console.WriteLine("    " + m.Name + " = " + Describe(v));
            }
        }
    }

    static string Describe(object v)
    {
        if (v is Color) { Color c = (Color)v; return string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", c.r, c.g, c.b, c.a); }
        if (v is Material && (Material)v != null && ((Material)v).mainTexture != null) return ((Material)v).name + " (texture " + ((Material)v).mainTexture.name + ")";
        if (v is Dropdown.OptionData) return ((Dropdown.OptionData)v).text;
        if (v is UnityEngine.Object) return (UnityEngine.Object)v == null ? "null" : ((UnityEngine.Object)v).name;
        if (v is string || v == null || !(v is IEnumerable)) return v == null ? "null" : v.ToString();
        return "[" + string.Join(", ", ((IEnumerable)v).Cast<object>().Take(12).Select(Describe)) + "]";
    }
}
