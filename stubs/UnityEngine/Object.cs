// Stand-in for UnityEngine.Object (Unity engine): Unity's null rules, names, Instantiate (deep copy), Destroy, DontDestroyOnLoad, FindObjectOfType.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        /// <summary>
        /// Ids here count up from 1 in creation order, whereas Unity gives objects made at run time
        /// negative ids.
        /// </summary>
        readonly int id = ++nextId;
        internal string objName = "";
        internal bool destroyed;
        internal bool keepOnLoad;

        public string name
        {
            get { Component c = this as Component; return c != null && !ReferenceEquals(c.go, null) ? c.go.objName : objName; }
            set { Component c = this as Component; if (c != null && !ReferenceEquals(c.go, null)) c.go.objName = value; else objName = value; }
        }

        public int GetInstanceID() { return id; }

        public override string ToString() { return destroyed ? "null" : name + " (" + GetType().FullName + ")"; }

        // Unity's null rules: a destroyed object compares equal to null and is false.
        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public override bool Equals(object other) { return other is Object o ? this == o : other == null && destroyed; }
        public override int GetHashCode() { return id; }

        // ---- Instantiate ----
        public static Object Instantiate(Object original) { return Clone(original, null, true, false, default(Vector3), default(Quaternion)); }
        public static Object Instantiate(Object original, Transform parent) { return Clone(original, parent, false, false, default(Vector3), default(Quaternion)); }
        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) { return Clone(original, parent, instantiateInWorldSpace, false, default(Vector3), default(Quaternion)); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone(original, null, true, true, position, rotation); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) { return Clone(original, parent, true, true, position, rotation); }
        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Instantiate((Object)original, parent); }
        public static T Instantiate<T>(T original, Transform parent, bool worldSpace) where T : Object { return (T)Instantiate((Object)original, parent, worldSpace); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Instantiate((Object)original, position, rotation); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return (T)Instantiate((Object)original, position, rotation, parent); }

        static Object Clone(Object original, Transform parent, bool worldStays, bool setPose, Vector3 pos, Quaternion rot)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject;
            if (srcGo == null && original is Component) srcGo = ((Component)original).go;
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            if (srcGo == null)
            {
                Object asset = (Object)Activator.CreateInstance(original.GetType(), true);
                CopyFields(original, asset, map);
                asset.objName = original.name + "(Clone)";
                return asset;
            }
            Transform st = srcGo.transform;
            Vector3 wp = st.position, ws = st.lossyScale; Quaternion wr = st.rotation;
            Host.suspend++;
            GameObject copy;
            try
            {
                copy = CloneTree(srcGo, null, map);
                copy.objName = srcGo.name + "(Clone)";
                foreach (var pair in map)
                    if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map);
                Transform ct = copy.transform;
                if (parent != null && !worldStays) ct.SetParent(parent, false);
                else
                {
                    ct.position = wp; ct.rotation = wr; ct.localScale = ws;
                    if (parent != null) ct.SetParent(parent, true);
                }
                if (setPose) { ct.position = pos; ct.rotation = rot; }
            }
            finally { Host.suspend--; }
            Host.RefreshTree(copy);
            return original is Component ? map[original] : copy;
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            var g = new GameObject(src.objName, false, parent);
            g.self = src.self; g.tag = src.tag; g.layer = src.layer; g.isStatic = src.isStatic;
            map[src] = g;
            for (int i = 0; i < src.components.Count; i++)
            {
                Component sc = src.components[i];
                Component dc;
                if (i == 0)
                {
                    if (sc.GetType() != typeof(Transform)) g.ReplaceTransform(sc.GetType());
                    Transform s = (Transform)sc, d = g.transform;
                    d.lp = s.lp; d.lr = s.lr; d.ls = s.ls;
                    dc = d;
                }
                else dc = g.AddRaw(sc.GetType());
                if (sc is Behaviour) ((Behaviour)dc).on = ((Behaviour)sc).on;
                map[sc] = dc;
            }
            foreach (Transform child in src.transform.children.ToArray())
                CloneTree(child.go, g.transform, map);
            return g;
        }

        // Serialized fields (public or [SerializeField]; for engine types all fields) copied deeply.
        internal static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
        {
            foreach (var sf in Serial.Fields(src.GetType()))
                sf.Field.SetValue(dst, CopyValue(sf.Field.GetValue(src), map, 0));
        }

        static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
        {
            if (v == null) return null;
            Object o = v as Object;
            if (!ReferenceEquals(o, null)) { Object c; return map.TryGetValue(o, out c) ? c : o; }
            Type t = v.GetType();
            if (t.IsValueType || v is string || depth > 10) return v;
            Array a = v as Array;
            if (a != null)
            {
                Array na = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
                return na;
            }
            if (Serial.IsList(t))
            {
                var src = (System.Collections.IList)v;
                var nl = (System.Collections.IList)Activator.CreateInstance(t);
                foreach (object e in src) nl.Add(CopyValue(e, map, depth + 1));
                return nl;
            }
            if (!Serial.IsSerializableClass(t) && !Serial.EngineClass(t)) return v;
            object n = Activator.CreateInstance(t, true);
            foreach (var sf in Serial.Fields(t))
                sf.Field.SetValue(n, CopyValue(sf.Field.GetValue(v), map, depth + 1));
            return n;
        }

        // ---- Destroy ----
        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t)
        {
            if (obj == null) return;
            Host.pendingDestroys.Add(new KeyValuePair<Object, double>(obj, Time.timeD + Math.Max(0f, t)));
        }
        public static void DestroyImmediate(Object obj) { Host.DestroyNow(obj); }
        /// <summary>
        /// The allowDestroyingAssets flag is ignored here, and the object goes to the same
        /// immediate destroy either way, while Unity refuses to destroy assets unless the flag is
        /// true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) { Host.DestroyNow(obj); }

        /// <summary>
        /// There is no check that the GameObject is a root, so the object's GameObject, or the
        /// object itself, is marked in any case, while Unity keeps only root GameObjects and warns
        /// for others.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            if (target == null) return;
            GameObject g = target as GameObject ?? (target as Component)?.go;
            (g ?? target).keepOnLoad = true;
        }

        // ---- Find ----
        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }
        public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }
        public static Object[] FindObjectsOfType(Type type)
        {
            var list = new List<Object>();
            foreach (GameObject g in Host.LiveObjects())
            {
                if (!g.activeInHierarchy) continue;
                if (type.IsInstanceOfType(g)) list.Add(g);
                foreach (Component c in g.components) if (type.IsInstanceOfType(c)) list.Add(c);
            }
            return list.ToArray();
        }
    }
}
