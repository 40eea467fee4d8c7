// Stand-in for UnityEngine.GameObject (Unity engine): components, active state, tag and layer, Find by name, path and tag.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool self = true;      // activeSelf
        internal bool isAsset;          // part of a prefab asset: never alive, never found
        /// <summary>
        /// Any string is accepted here; Unity throws when the tag is not defined in the project's
        /// tag list.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        /// <summary>
        /// Any int is stored here; Unity logs an error for a layer outside 0 to 31.
        /// </summary>
        public int layer { get; set; }
        public bool isStatic { get; set; }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false, null) { }
        public GameObject(string name, params Type[] components) : this(name, false, null)
        {
            foreach (Type t in components) AddComponent(t);
        }

        internal GameObject(string name, bool asset, Transform parent)
        {
            objName = name ?? "";
            isAsset = asset;
            var t = new Transform();
            t.go = this;
            components.Add(t);
            if (parent != null) t.Link(parent);
            else if (!asset) Host.roots.Add(this);
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return self; } }
        public bool activeInHierarchy
        {
            get { Transform p = transform.parentT; return self && (ReferenceEquals(p, null) || p.go.activeInHierarchy); }
        }
        internal bool IsLive { get { return !destroyed && !isAsset; } }

        public void SetActive(bool value)
        {
            if (self == value) return;
            self = value;
            Host.RefreshTree(this);
        }

        // ---- components ----
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            // An object already destroyed gives null here; Unity throws a
            // MissingReferenceException instead.
            if (destroyed) return null;
            Component c = Add(type, true);
            if (c != null) Host.RefreshTree(this);
            return c;
        }

        // Adds a component (and those its [RequireComponent] names) without running any message.
        internal Component Add(Type type, bool fillValues)
        {
            if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
            {
                Debug.LogError("AddComponent: cannot add '" + type + "' to " + objName);
                return null;
            }
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (!type.IsAssignableFrom(transform.GetType())) ReplaceTransform(type);
                return transform;
            }
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type req in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                    if (req != null && GetComponent(req) == null) Add(req, fillValues);
            Component c = AddRaw(type);
            if (fillValues) Serial.Fill(c, null, null, 0, false);
            return c;
        }

        internal Component AddRaw(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            components.Add(c);
            if (!isAsset) Host.components.Add(c);
            return c;
        }

        // A Transform subclass (RectTransform) takes the plain Transform's place, keeping parent, children and pose.
        internal void ReplaceTransform(Type type)
        {
            Transform old = transform;
            var nt = (Transform)Activator.CreateInstance(type, true);
            nt.go = this;
            nt.lp = old.lp; nt.lr = old.lr; nt.ls = old.ls;
            nt.parentT = old.parentT;
            nt.children = old.children;
            if (!ReferenceEquals(old.parentT, null))
            {
                List<Transform> sib = old.parentT.children;
                sib[sib.FindIndex(x => ReferenceEquals(x, old))] = nt;
            }
            foreach (Transform c in nt.children) c.parentT = nt;
            components[0] = nt;
            old.destroyed = true;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type)
        {
            foreach (Component c in components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T[] GetComponents<T>() { return GetComponents(typeof(T)).Cast<T>().ToArray(); }
        public Component[] GetComponents(Type type)
        {
            return components.Where(c => !c.destroyed && type.IsInstanceOfType(c)).ToArray();
        }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive) { return (T)(object)GetComponentInChildren(typeof(T), includeInactive); }
        public Component GetComponentInChildren(Type type) { return GetComponentInChildren(type, false); }
        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            var list = new List<Component>();
            Collect(this, type, includeInactive, list, true);
            return list.FirstOrDefault();
        }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray(); }
        public Component[] GetComponentsInChildren(Type type) { return GetComponentsInChildren(type, false); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive)
        {
            var list = new List<Component>();
            Collect(this, type, includeInactive, list, false);
            return list.ToArray();
        }

        static bool Collect(GameObject g, Type type, bool inactive, List<Component> list, bool firstOnly)
        {
            if (!inactive && !g.activeInHierarchy) return false;
            foreach (Component c in g.components)
                if (!c.destroyed && type.IsInstanceOfType(c)) { list.Add(c); if (firstOnly) return true; }
            foreach (Transform child in g.transform.children)
                if (Collect(child.go, type, inactive, list, firstOnly)) return true;
            return false;
        }

        public T GetComponentInParent<T>() { return (T)(object)GetComponentInParent(typeof(T)); }
        public Component GetComponentInParent(Type type)
        {
            for (Transform t = transform; !ReferenceEquals(t, null); t = t.parentT)
            {
                if (!t.go.activeInHierarchy) continue;
                Component c = t.go.GetComponent(type);
                if (c != null) return c;
            }
            return null;
        }

        // ---- finding live objects ----
        public static GameObject Find(string name)
        {
            if (name == null) return null;
            if (name.IndexOf('/') < 0)
                return Host.LiveObjects().FirstOrDefault(g => g.objName == name && g.activeInHierarchy);
            bool rootOnly = name.StartsWith("/");
            string path = name.TrimStart('/');
            int i = path.IndexOf('/');
            string first = i < 0 ? path : path.Substring(0, i);
            foreach (GameObject g in Host.LiveObjects())
            {
                if (g.objName != first || (rootOnly && !ReferenceEquals(g.transform.parentT, null))) continue;
                Transform t = i < 0 ? g.transform : g.transform.Find(path.Substring(i + 1));
                if (t != null && t.go.activeInHierarchy) return t.go;
            }
            return null;
        }

        /// <summary>
        /// A tag that no object has gives an empty array here, defined or not; Unity throws when
        /// the tag is not defined.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Host.LiveObjects().Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
        }
    }
}
