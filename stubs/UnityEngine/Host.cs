// Stand-in for the Unity player's main loop (Unity engine): scene builders, the frame loop and message order (with the
// physics step's trigger messages after each FixedUpdate, Physics.Step), destroys, scene loads and reset. Driven by the Player and the tests; nothing in the game's scripts calls it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public static partial class Host
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        internal static readonly List<KeyValuePair<Object, double>> pendingDestroys = new List<KeyValuePair<Object, double>>();
        internal static int suspend;            // > 0 while a scene or root is being built: no messages yet
        static readonly Dictionary<string, KeyValuePair<int, Action>> scenes = new Dictionary<string, KeyValuePair<int, Action>>();
        static string pendingScene;

        public static bool QuitRequested { get; set; }
        public static readonly List<string> OpenedUrls = new List<string>();      // every Application.OpenURL, in order

        static partial void ResetServices();
        static partial void EndFrameServices();

        // ---- scenes ----
        public static void RegisterScene(string name, int buildIndex, Action build)
        {
            scenes[name] = new KeyValuePair<int, Action>(buildIndex, build);
        }

        static string SceneName(string name, int index)
        {
            if (name != null) return scenes.ContainsKey(name) ? name : null;
            return scenes.Where(s => s.Value.Key == index).Select(s => s.Key).FirstOrDefault();
        }

        public static void LoadScene(string name) { LoadNow(SceneName(name, -1) ?? Missing(name)); }
        public static void LoadScene(int buildIndex) { LoadNow(SceneName(null, buildIndex) ?? Missing("#" + buildIndex)); }

        static string Missing(string what)
        {
            Debug.LogError("Scene '" + what + "' couldn't be loaded because it has not been added to the build settings");
            return null;
        }

        // Application.LoadLevel / SceneManager.LoadScene: done at the end of the frame.
        internal static void RequestLoad(string name, int index)
        {
            string s = SceneName(name, index);
            if (s == null) Missing(name ?? "#" + index); else pendingScene = s;
        }

        // Destroys every root not kept by DontDestroyOnLoad, then builds the scene's roots; they wake together afterwards.
        static void LoadNow(string name)
        {
            if (name == null) return;
            foreach (GameObject g in roots.ToArray()) if (!g.keepOnLoad) DestroyNow(g);
            Time.levelLoadD = Time.timeD;
            suspend++;
            try { scenes[name].Value(); }
            catch (Exception e) { Debug.LogException(e); }
            finally { suspend--; }
            foreach (GameObject g in roots.ToArray()) RefreshTree(g);
        }

        // ---- building roots from code ----
        // A live scene root with these components; serialized fields are filled as for prefabs (placeholders, blank art).
        public static GameObject CreateRoot(string name, params Type[] components)
        {
            GameObject g;
            suspend++;
            try
            {
                g = new GameObject(name);
                foreach (Type t in components) g.Add(t, false);
                foreach (Component c in g.components.ToArray()) Serial.Fill(c, null, g, 0, true);
            }
            finally { suspend--; }
            RefreshTree(g);
            return g;
        }

        // A live scene root built from prefab JSON (fields set before Awake).
        public static GameObject CreateRootFromJson(string json)
        {
            GameObject g;
            suspend++;
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(json, new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip }))
                    g = PrefabJson.Build(doc.RootElement, false) as GameObject;
            }
            finally { suspend--; }
            if (g != null) RefreshTree(g);
            return g;
        }

        public static GameObject[] AllLiveObjects() { return roots.Where(g => !g.destroyed).ToArray(); }

        // Every live object (roots and all their descendants, inactive ones too), depth first.
        internal static IEnumerable<GameObject> LiveObjects()
        {
            var stack = new Stack<Transform>();
            for (int i = roots.Count - 1; i >= 0; i--) stack.Push(roots[i].transform);
            while (stack.Count > 0)
            {
                Transform t = stack.Pop();
                if (t.go.destroyed) continue;
                yield return t.go;
                for (int i = t.children.Count - 1; i >= 0; i--) stack.Push(t.children[i]);
            }
        }

        // ---- frames ----
        public static void RunFrames(int n) { for (int i = 0; i < n && !QuitRequested; i++) RunFrame(); }

        public static void RunSeconds(float seconds)
        {
            double passed = 0;
            while (passed + 1e-9 < seconds && !QuitRequested)
            {
                passed += 1.0 / FrameRate;
                RunFrame();
            }
        }

        // The most frames a second the device manages (0: as many as the game asks for).
        public static int DeviceFrameRate { get; set; }
        /// <summary>
        /// With no targetFrameRate set, this stub assumes 30 frames a second, where Unity uses the
        /// platform's default rate. Frame length is also capped at DeviceFrameRate. Example: a
        /// target of 60 with a DeviceFrameRate of 40 runs 40 frames a second.
        /// </summary>
        static int FrameRate { get { int r = Application.targetFrameRate > 0 ? Application.targetFrameRate : 30; return DeviceFrameRate > 0 ? Math.Min(r, DeviceFrameRate) : r; } }

        public static void RunFrame()
        {
            Time.BeginFrame(FrameRate);
            for (int pass = 0; pass < 100; pass++)
            {
                bool any = false;
                foreach (Component c in components.ToArray())
                {
                    if (c.destroyed || !c.running || c.started) continue;
                    c.started = any = true;
                    MethodInfo m = Messages.Get(c.GetType(), Msg.Start);
                    if (m == null) continue;
                    IEnumerator r = Messages.Call(c, m) as IEnumerator;
                    if (r != null && c is MonoBehaviour) ((MonoBehaviour)c).StartCoroutine(r);
                }
                if (!any) break;
            }
            fixedAccum += Time.deltaTime;
            // At most 10 fixed steps run in one frame here; Unity instead caps the time a frame
            // hands to fixed steps with Time.maximumDeltaTime. Any time left in fixedAccum carries
            // into the next frame.
            for (int i = 0; i < 10 && Time.fixedDeltaTime > 0f && fixedAccum + 1e-7 >= Time.fixedDeltaTime; i++)
            {
                fixedAccum -= Time.fixedDeltaTime;
                Broadcast(Msg.FixedUpdate);
                Physics.Step();
            }
            Broadcast(Msg.Update);
            Coroutines.Run(false);
            Broadcast(Msg.LateUpdate);
            Coroutines.Run(true);
            ProcessDestroys();
            // A load requested through RequestLoad runs here, after this frame's destroys. The new
            // scene's objects wake at once, and their Start waits for the next frame's Start
            // passes.
            if (pendingScene != null) { string s = pendingScene; pendingScene = null; LoadNow(s); }
            components.RemoveAll(c => c.destroyed);
            EndFrameServices();
        }

        static float fixedAccum;

        // Only behaviours enabled when the pass begins: one enabled during it runs from the next pass on, as in Unity.
        static void Broadcast(Msg msg)
        {
            foreach (Component c in components.Where(x => x.running).ToArray())
            {
                if (c.destroyed || !c.started || !c.running) continue;
                MethodInfo m = Messages.Get(c.GetType(), msg);
                if (m != null) Messages.Call(c, m);
            }
        }

        // ---- waking, enabling, disabling ----
        internal static void RefreshTree(GameObject g)
        {
            if (suspend > 0 || ReferenceEquals(g, null) || g.destroyed) return;
            foreach (Component c in g.components.ToArray()) RefreshComponent(c);
            foreach (Transform child in g.transform.children.ToArray()) RefreshTree(child.go);
        }

        // Awake once when the object is first active in a live scene; OnEnable/OnDisable as (active and enabled) changes.
        internal static void RefreshComponent(Component c)
        {
            if (suspend > 0 || c.destroyed || ReferenceEquals(c.go, null)) return;
            GameObject g = c.go;
            bool on = g.IsLive && g.activeInHierarchy;
            if (on && !c.awoken)
            {
                c.awoken = true;
                Messages.Call(c, Messages.Get(c.GetType(), Msg.Awake));
                if (c.destroyed || !g.activeInHierarchy) return;
            }
            if (!on && c is MonoBehaviour) Coroutines.StopAll((MonoBehaviour)c);
            bool want = on && (!(c is Behaviour) || ((Behaviour)c).on);
            if (want == c.running) return;
            c.running = want;
            Messages.Call(c, Messages.Get(c.GetType(), want ? Msg.OnEnable : Msg.OnDisable));
        }

        // ---- destroying ----
        static void ProcessDestroys()
        {
            for (int pass = 0; pass < 10; pass++)
            {
                var due = pendingDestroys.Where(p => p.Value <= Time.timeD + 1e-9).ToList();
                if (due.Count == 0) return;
                pendingDestroys.RemoveAll(p => p.Value <= Time.timeD + 1e-9);
                foreach (var p in due) DestroyNow(p.Key);
            }
        }

        internal static void DestroyNow(Object o)
        {
            if (ReferenceEquals(o, null) || o.destroyed) return;
            if (o is Transform)
            {
                Debug.LogError("Can't destroy Transform component of '" + o.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
                return;
            }
            var g = o as GameObject;
            var c = o as Component;
            if (g != null) { g.transform.Unlink(); DestroyTree(g); }
            else if (c != null) { DestroyComponent(c); RemoveRef(c.go.components, c); }
            else o.destroyed = true;
        }

        static void DestroyTree(GameObject g)
        {
            foreach (Component c in g.components.ToArray()) DestroyComponent(c);
            foreach (Transform child in g.transform.children.ToArray()) DestroyTree(child.go);
            g.destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c.destroyed) return;
            if (c.running) { c.running = false; Messages.Call(c, Messages.Get(c.GetType(), Msg.OnDisable)); }
            if (c.awoken) Messages.Call(c, Messages.Get(c.GetType(), Msg.OnDestroy));
            if (c is MonoBehaviour) Coroutines.StopAll((MonoBehaviour)c);
            c.destroyed = true;
        }

        internal static void RemoveRef<T>(List<T> list, T item) where T : class
        {
            int i = list.FindIndex(x => ReferenceEquals(x, item));
            if (i >= 0) list.RemoveAt(i);
        }

        // ---- reset between runs and tests ----
        // Drops every object (no messages), clears the engine's statics (time, resources, pending loads...), re-reads the environment.
        public static void Reset()
        {
            // No OnDisable or OnDestroy messages are sent here, unlike a Unity scene unload.
            // Objects are only flagged as destroyed and dropped.
            foreach (GameObject g in LiveObjects().ToArray())
            {
                foreach (Component c in g.components) c.destroyed = true;
                g.destroyed = true;
            }
            roots.Clear();
            components.Clear();
            pendingDestroys.Clear();
            Coroutines.Clear();
            pendingScene = null;
            suspend = 0;
            fixedAccum = 0f;
            QuitRequested = false;
            DeviceFrameRate = 0;
            OpenedUrls.Clear();
            Time.Reset();
            Application.Reset();
            Resources.Reset();
            ResetServices();
        }
    }

    internal enum Msg { Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnDisable, OnDestroy }

    // Unity's messages: methods found by name on the script (private ones and those of base classes too), called by reflection;
    // an exception is logged and the loop goes on.
    internal static class Messages
    {
        static readonly Dictionary<Type, MethodInfo[]> cache = new Dictionary<Type, MethodInfo[]>();
        static readonly int count = Enum.GetValues(typeof(Msg)).Length;

        internal static MethodInfo Get(Type t, Msg msg)
        {
            MethodInfo[] ms;
            if (!cache.TryGetValue(t, out ms))
            {
                ms = new MethodInfo[count];
                for (int i = 0; i < count; i++) ms[i] = Find(t, ((Msg)i).ToString());
                cache[t] = ms;
            }
            return ms[(int)msg];
        }

        static MethodInfo Find(Type t, string name)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type c = t; c != null && c != typeof(MonoBehaviour) && c != typeof(Behaviour) && c != typeof(Component); c = c.BaseType)
            {
                MethodInfo m = c.GetMethod(name, flags, null, Type.EmptyTypes, null);
                if (m != null) return m;
            }
            return null;
        }

        internal static object Call(Component c, MethodInfo m)
        {
            if (m == null) return null;
            try { return m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, null, null); }
            catch (Exception e) { Debug.LogException(e); return null; }
        }
    }
}
