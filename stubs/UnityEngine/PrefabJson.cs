// Stand-in for Unity's prefab and asset deserialization (Unity engine): builds GameObject trees and assets from the JSON data format,
// and fills serialized fields the data leaves out as Unity's serializer would (placeholders, empty arrays, blank art).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    internal static class PrefabJson
    {
        // A prefab asset (not alive) or, for { "asset": "TypeName", ... }, an asset object of that type.
        internal static Object Build(JsonElement e) { return Build(e, true); }

        internal static Object Build(JsonElement e, bool asset)
        {
            if (e.ValueKind != JsonValueKind.Object) { Debug.LogError("PrefabJson: expected an object, got " + e.ValueKind); return null; }
            JsonElement at;
            if (e.TryGetProperty("asset", out at)) return BuildAsset(e, at.GetString());
            var pending = new List<KeyValuePair<Component, JsonElement>>();
            GameObject root = BuildNode(e, null, asset, pending);
            var given = new List<HashSet<string>>();
            foreach (var p in pending)
                given.Add(p.Value.ValueKind == JsonValueKind.Object ? SetMembers(p.Key, p.Value, root) : null);
            for (int i = 0; i < pending.Count; i++)
                Serial.Fill(pending[i].Key, given[i], pending[i].Key.go, 0, true);
            return root;
        }

        static GameObject BuildNode(JsonElement e, Transform parent, bool asset, List<KeyValuePair<Component, JsonElement>> pending)
        {
            var g = new GameObject(Str(e, "name") ?? "GameObject", asset, parent);
            JsonElement v;
            if (e.TryGetProperty("active", out v)) g.self = v.GetBoolean();
            if (e.TryGetProperty("tag", out v)) g.tag = v.GetString();
            if (e.TryGetProperty("layer", out v)) g.layer = v.GetInt32();
            if (e.TryGetProperty("isStatic", out v)) g.isStatic = v.GetBoolean();
            var fieldsOf = new Dictionary<Component, JsonElement>(ReferenceEqualityComparer.Instance);
            if (e.TryGetProperty("components", out v))
                foreach (JsonElement ce in v.EnumerateArray())
                {
                    string tn = Str(ce, "type");
                    Type t = FindType(tn);
                    if (t == null) { Debug.LogError("PrefabJson: unknown component type '" + tn + "' on " + g.objName); continue; }
                    Component c = g.Add(t, false);
                    if (c == null) continue;
                    JsonElement f;
                    if (ce.TryGetProperty("enabled", out f) && c is Behaviour) ((Behaviour)c).on = f.GetBoolean();
                    if (ce.TryGetProperty("fields", out f)) fieldsOf[c] = f;
                }
            Transform tr = g.transform;
            if (e.TryGetProperty("position", out v)) tr.lp = (Vector3)Convert(v, typeof(Vector3), null);
            if (e.TryGetProperty("euler", out v)) tr.lr = Quaternion.Euler((Vector3)Convert(v, typeof(Vector3), null));
            if (e.TryGetProperty("scale", out v)) tr.ls = (Vector3)Convert(v, typeof(Vector3), null);
            foreach (Component c in g.components)
            {
                JsonElement f;
                fieldsOf.TryGetValue(c, out f);
                pending.Add(new KeyValuePair<Component, JsonElement>(c, f));
            }
            if (e.TryGetProperty("children", out v))
                foreach (JsonElement ch in v.EnumerateArray()) BuildNode(ch, tr, asset, pending);
            return g;
        }

        static Object BuildAsset(JsonElement e, string typeName)
        {
            Type t = FindType(typeName);
            if (t == null || typeof(Component).IsAssignableFrom(t) || t == typeof(GameObject))
            {
                Debug.LogError("PrefabJson: unknown asset type '" + typeName + "'");
                return null;
            }
            var o = (Object)Activator.CreateInstance(t, true);
            foreach (JsonProperty p in e.EnumerateObject())
            {
                if (p.Name == "asset") continue;
                if (p.Name == "name") { o.objName = p.Value.GetString(); continue; }
                SetMember(o, p.Name, p.Value, null);
            }
            return o;
        }

        static string Str(JsonElement e, string key)
        {
            JsonElement v;
            return e.ValueKind == JsonValueKind.Object && e.TryGetProperty(key, out v) && v.ValueKind == JsonValueKind.String ? v.GetString() : null;
        }

        // Sets each key on the same-named field or property; returns the names set (those keep the data's value, even null).
        static HashSet<string> SetMembers(object target, JsonElement fields, GameObject root)
        {
            var given = new HashSet<string>();
            foreach (JsonProperty p in fields.EnumerateObject())
            {
                string n = SetMember(target, p.Name, p.Value, root);
                if (n != null) given.Add(n);
            }
            return given;
        }

        static string SetMember(object target, string name, JsonElement value, GameObject root)
        {
            // Unity's serializer matches field names exactly and never sets properties. This
            // lookup also accepts a name that differs only in case, and FindMember also returns
            // writable properties.
            MemberInfo m = FindMember(target.GetType(), name, StringComparison.Ordinal) ?? FindMember(target.GetType(), name, StringComparison.OrdinalIgnoreCase);
            if (m == null) { Debug.LogWarning("PrefabJson: " + target.GetType().Name + " has no field '" + name + "'"); return null; }
            var f = m as FieldInfo;
            var pr = m as PropertyInfo;
            object v = Convert(value, f != null ? f.FieldType : pr.PropertyType, root);
            if (f != null) f.SetValue(target, v); else pr.SetValue(target, v);
            return m.Name;
        }

        static MemberInfo FindMember(Type t, string name, StringComparison cmp)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type c = t; c != null && c != typeof(object); c = c.BaseType)
            {
                FieldInfo f = c.GetFields(flags).FirstOrDefault(x => string.Equals(x.Name, name, cmp) && !x.IsInitOnly);
                if (f != null) return f;
                PropertyInfo p = c.GetProperties(flags).FirstOrDefault(x => string.Equals(x.Name, name, cmp) && x.CanWrite && x.GetIndexParameters().Length == 0);
                if (p != null) return p;
            }
            return null;
        }

        // A JSON value as a value of type t: numbers, strings, booleans, enum names, arrays, lists, structs ([x,y,z] or {x:..}),
        // [Serializable] classes, and object references "#path" (in the same tree), "res:path" (Resources), or an inline asset.
        internal static object Convert(JsonElement v, Type t, GameObject root)
        {
            if (v.ValueKind == JsonValueKind.Null) return t.IsValueType ? Activator.CreateInstance(t) : null;
            t = Nullable.GetUnderlyingType(t) ?? t;
            CultureInfo inv = CultureInfo.InvariantCulture;
            if (t == typeof(string)) return v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
            if (t == typeof(bool)) return v.ValueKind == JsonValueKind.String ? bool.Parse(v.GetString()) : v.GetBoolean();
            if (t.IsEnum) return v.ValueKind == JsonValueKind.String ? Enum.Parse(t, v.GetString(), true) : Enum.ToObject(t, v.GetInt64());
            if (t.IsPrimitive || t == typeof(decimal))
            {
                double d = v.ValueKind == JsonValueKind.String ? double.Parse(v.GetString(), inv) : v.GetDouble();
                return System.Convert.ChangeType(d, t, inv);
            }
            if (typeof(Object).IsAssignableFrom(t)) return ToReference(v, t, root);
            if (t.IsArray)
            {
                Type et = t.GetElementType();
                List<object> items = v.EnumerateArray().Select(x => Convert(x, et, root)).ToList();
                Array a = Array.CreateInstance(et, items.Count);
                for (int i = 0; i < items.Count; i++) a.SetValue(items[i], i);
                return a;
            }
            if (Serial.IsList(t))
            {
                var list = (IList)Activator.CreateInstance(t);
                Type et = t.GetGenericArguments()[0];
                foreach (JsonElement x in v.EnumerateArray()) list.Add(Convert(x, et, root));
                return list;
            }
            if (t.IsValueType && v.ValueKind == JsonValueKind.Array)
            {
                JsonElement[] xs = v.EnumerateArray().ToArray();
                ConstructorInfo ctor = t.GetConstructors().FirstOrDefault(c => c.GetParameters().Length == xs.Length && c.GetParameters().All(p => p.ParameterType.IsPrimitive));
                if (ctor == null) { Debug.LogWarning("PrefabJson: no " + xs.Length + "-number constructor on " + t.Name); return Activator.CreateInstance(t); }
                ParameterInfo[] ps = ctor.GetParameters();
                return ctor.Invoke(ps.Select((p, i) => Convert(xs[i], p.ParameterType, root)).ToArray());
            }
            if (v.ValueKind == JsonValueKind.Object && t != typeof(object))
            {
                object inst = Activator.CreateInstance(t, true);
                HashSet<string> given = SetMembers(inst, v, root);
                if (!t.IsValueType) Serial.Fill(inst, given, null, 1, false);
                return inst;
            }
            Debug.LogWarning("PrefabJson: cannot read " + v.GetRawText() + " as " + t.Name);
            return t.IsValueType ? Activator.CreateInstance(t) : null;
        }

        static object ToReference(JsonElement v, Type t, GameObject root)
        {
            if (v.ValueKind == JsonValueKind.Object) return Adapt(Build(v, true), t, true);
            string s = v.ValueKind == JsonValueKind.String ? v.GetString() : "";
            if (s.StartsWith("#") && root != null)
            {
                Transform tr = s.Length == 1 ? root.transform : root.transform.Find(s.Substring(1));
                if (tr == null) { Debug.LogWarning("PrefabJson: no object at '" + s + "' in " + root.objName); return null; }
                return Adapt(tr.go, t, true);
            }
            if (s.StartsWith("res:"))
            {
                Object o = Resources.Load(s.Substring(4));
                if (o == null) Debug.LogWarning("PrefabJson: no resource '" + s + "'");
                return Adapt(o, t, true);
            }
            Debug.LogWarning("PrefabJson: cannot read " + v.GetRawText() + " as a reference to " + t.Name);
            return null;
        }

        // The object itself if it is a t, else the object's component of type t (or its GameObject).
        internal static Object Adapt(Object o, Type t, bool warn)
        {
            if (o == null) return null;
            if (t.IsInstanceOfType(o)) return o;
            GameObject g = o as GameObject ?? (o as Component)?.go;
            Object r = null;
            if (g != null && t == typeof(GameObject)) r = g;
            else if (g != null && typeof(Component).IsAssignableFrom(t)) r = g.GetComponent(t);
            if (r == null && warn) Debug.LogWarning("PrefabJson: " + o.name + " has no " + t.Name);
            return r;
        }

        // ---- types by name, in every loaded assembly (the game's own first) ----
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
        static bool referencesLoaded;

        internal static Type FindType(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            Type t;
            if (types.TryGetValue(name, out t)) return t;
            t = Search(name);
            if (t == null && !referencesLoaded)
            {
                referencesLoaded = true;
                foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies().ToArray())
                    foreach (AssemblyName r in a.GetReferencedAssemblies())
                        try { Assembly.Load(r); } catch (Exception) { }
                t = Search(name);
            }
            if (t != null) types[name] = t;
            return t;
        }

        static Dictionary<string, Type> index;
        static int indexed;

        // Index of the UnityEngine.Object types of the engine and of every assembly that uses it, by full and short name.
        static Type Search(string name)
        {
            Assembly[] all = AppDomain.CurrentDomain.GetAssemblies();
            if (index == null || all.Length != indexed)
            {
                index = new Dictionary<string, Type>();
                indexed = all.Length;
                Assembly eng = typeof(Object).Assembly;
                foreach (Assembly a in all)
                {
                    if (a != eng && !a.GetReferencedAssemblies().Any(r => r.Name == eng.GetName().Name)) continue;
                    Type[] ts;
                    try { ts = a.GetTypes(); } catch (ReflectionTypeLoadException e) { ts = e.Types.Where(x => x != null).ToArray(); }
                    foreach (Type t in ts)
                    {
                        if (!typeof(Object).IsAssignableFrom(t)) continue;
                        index[t.FullName] = t;
                        Type have;
                        if (!index.TryGetValue(t.Name, out have) || (have.Assembly == eng && a != eng)) index[t.Name] = t;
                    }
                }
            }
            Type found;
            return index.TryGetValue(name, out found) ? found : null;
        }
    }

    internal struct SField
    {
        public FieldInfo Field;
        public bool EnginePrivate;   // an engine type's own state: copied by Instantiate, never filled
    }

    // Which fields Unity's serializer keeps: public or [SerializeField] (all fields of the engine's own types),
    // not static, readonly or [NonSerialized], of a type it can store.
    internal static class Serial
    {
        static readonly Dictionary<Type, SField[]> cache = new Dictionary<Type, SField[]>();
        static readonly Assembly engine = typeof(Object).Assembly;
        static readonly Type[] core = { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform), typeof(GameObject), typeof(object) };

        internal static SField[] Fields(Type type)
        {
            SField[] r;
            if (cache.TryGetValue(type, out r)) return r;
            var list = new List<SField>();
            for (Type c = type; c != null && Array.IndexOf(core, c) < 0; c = c.BaseType)
                foreach (FieldInfo f in c.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) continue;
                    bool eng = c.Assembly == engine;
                    bool pub = f.IsPublic || f.IsDefined(typeof(SerializeField), true);
                    if ((pub || eng) && Storable(f.FieldType, eng)) list.Add(new SField { Field = f, EnginePrivate = eng && !pub });
                }
            return cache[type] = list.ToArray();
        }

        static bool Storable(Type t, bool eng)
        {
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsPointer || t.IsInterface || t == typeof(object)
                || typeof(YieldInstruction).IsAssignableFrom(t) || typeof(CustomYieldInstruction).IsAssignableFrom(t)) return false;
            // Unity's serializer skips multidimensional arrays, jagged arrays and lists of lists.
            // This check recurses into the element type, so it accepts any of them whose innermost
            // element can be stored.
            if (t.IsArray) return Storable(t.GetElementType(), eng);
            if (IsList(t)) return Storable(t.GetGenericArguments()[0], eng);
            // Any value type passes here, including a custom struct without [Serializable] and a
            // Nullable<T>. Unity's serializer stores neither of these.
            return t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || IsSerializableClass(t) || (eng && EngineClass(t));
        }

        internal static bool IsList(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }

        static bool Plain(Type t)
        {
            return t.IsClass && !t.IsAbstract && !t.IsArray && t != typeof(string) && !typeof(Object).IsAssignableFrom(t)
                && !typeof(Delegate).IsAssignableFrom(t) && !IsList(t)
                && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;
        }

        // A [Serializable] class of the game, a plug-in or the engine (not the runtime's own collections).
        internal static bool IsSerializableClass(Type t)
        {
            return Plain(t) && t.IsSerializable && (t.Namespace == null || !t.Namespace.StartsWith("System"));
        }

        // A class of the engine's own: its instances in engine components are copied like serializable ones.
        internal static bool EngineClass(Type t) { return Plain(t) && t.Assembly == engine; }

        // Fills the serialized fields that are null and not given by the data: strings "", arrays and lists empty,
        // [Serializable] classes new; with an owner, UnityEngine.Object fields too: missing art is a blank object of its type,
        // and (placeholders, fields of the game's own scripts) a GameObject/component field is a blank child named after the field.
        internal static void Fill(object target, HashSet<string> given, GameObject owner, int depth, bool placeholders)
        {
            foreach (SField sf in Fields(target.GetType()))
            {
                FieldInfo f = sf.Field;
                if (sf.EnginePrivate || (given != null && given.Contains(f.Name)) || f.GetValue(target) != null) continue;
                Type ft = f.FieldType;
                object v = null;
                if (ft == typeof(string)) v = "";
                else if (ft.IsArray) v = Array.CreateInstance(ft.GetElementType(), 0);
                else if (IsList(ft)) v = Activator.CreateInstance(ft);
                else if (typeof(Object).IsAssignableFrom(ft))
                {
                    // Unity leaves an unassigned UnityEngine.Object field null. Here it gets a
                    // blank object of its type, or a child GameObject, whenever an owner is given.
                    if (owner != null) v = Placeholder(ft, f.Name, owner, placeholders && f.DeclaringType.Assembly != engine);
                }
                else if (IsSerializableClass(ft) && depth < 5)
                {
                    // Nested serializable classes are created only while depth is below 5, whereas
                    // Unity's serializer goes on down to a depth of 10.
                    v = Activator.CreateInstance(ft, true);
                    Fill(v, null, owner, depth + 1, false);
                }
                if (v != null) f.SetValue(target, v);
            }
        }

        static Object Placeholder(Type ft, string name, GameObject owner, bool child)
        {
            if (ft == typeof(GameObject) || typeof(Component).IsAssignableFrom(ft))
            {
                if (!child || ft.IsAbstract || Array.IndexOf(core, ft) >= 0 && ft != typeof(GameObject) && ft != typeof(Transform)) return null;
                var g = new GameObject(name, owner.isAsset, owner.transform);
                if (ft == typeof(GameObject)) return g;
                Component c = g.Add(ft, false);
                if (c != null) Fill(c, null, g, 1, false);
                return c;
            }
            if (ft.IsAbstract || ft == typeof(Object) || ft == typeof(RenderTexture)) return null;   // a render target is not art: none unless given
            var o = (Object)Activator.CreateInstance(ft, true);
            o.objName = name;
            return o;
        }
    }
}
