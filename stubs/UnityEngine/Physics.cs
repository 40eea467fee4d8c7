// Stand-in for UnityEngine.Physics and RaycastHit (Unity engine): ray casts against the world bounds of enabled colliders,
// and the trigger part of Unity's physics step (Host runs it after each FixedUpdate): OnTriggerEnter when bounds start to overlap.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public struct RaycastHit
    {
        public Collider collider { get; set; }
        public Vector3 point { get; set; }
        public float distance { get; set; }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            return Raycast(ray, out hitInfo, float.PositiveInfinity);
        }

        // Nearest enabled collider on an active object whose world bounds the ray enters within maxDistance.
        // A ray that starts inside a collider does not hit it, as in Unity.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            bool found = false;
            float best = maxDistance;
            Vector3 o = ray.origin, d = ray.direction;
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
            {
                if (c == null || !c.enabled || !c.gameObject.activeInHierarchy) continue;
                Bounds b = c.bounds;
                float t;
                if (!Enter(o, d, b.min, b.max, out t) || t > best) continue;
                best = t;
                found = true;
                hitInfo = new RaycastHit { collider = c, distance = t, point = o + d * t };
            }
            return found;
        }

        // Colliders (by instance id, smaller first) whose bounds overlapped at the last step.
        static HashSet<(int, int)> touching = new HashSet<(int, int)>();

        // As Unity's physics step: two enabled colliders on active objects, one of them a trigger and one with a Rigidbody
        // on its object or a parent, that start to overlap send OnTriggerEnter(other) to the scripts of both objects
        // (disabled scripts too, as in Unity). Nothing else is simulated.
        internal static void Step()
        {
            var now = new HashSet<(int, int)>();
            Collider[] all = Object.FindObjectsOfType<Collider>().Where(c => c.enabled).OrderBy(c => c.GetInstanceID()).ToArray();
            bool[] body = all.Select(c => c.GetComponentInParent<Rigidbody>() != null).ToArray();
            for (int i = 0; i < all.Length; i++)
                for (int j = i + 1; j < all.Length; j++)
                {
                    if (!(all[i].isTrigger || all[j].isTrigger) || !(body[i] || body[j]) || !all[i].bounds.Intersects(all[j].bounds)) continue;
                    var pair = (all[i].GetInstanceID(), all[j].GetInstanceID());
                    now.Add(pair);
                    if (touching.Contains(pair)) continue;
                    TriggerEnter(all[i], all[j]);
                    TriggerEnter(all[j], all[i]);
                }
            touching = now;
        }

        static void TriggerEnter(Collider to, Collider other)
        {
            if (to == null || other == null) return;
            foreach (MonoBehaviour m in to.gameObject.GetComponents<MonoBehaviour>())
            {
                MethodInfo f = m.GetType().GetMethod("OnTriggerEnter", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new[] { typeof(Collider) }, null);
                if (f == null) continue;
                try { f.Invoke(m, BindingFlags.DoNotWrapExceptions, null, new object[] { other }, null); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }

        // Slab test: distance at which the ray enters the box; false if it misses, points away or starts inside.
        static bool Enter(Vector3 o, Vector3 d, Vector3 min, Vector3 max, out float tEnter)
        {
            float tMin = float.NegativeInfinity, tMax = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                float oi = i == 0 ? o.x : i == 1 ? o.y : o.z;
                float di = i == 0 ? d.x : i == 1 ? d.y : d.z;
                float lo = i == 0 ? min.x : i == 1 ? min.y : min.z;
                float hi = i == 0 ? max.x : i == 1 ? max.y : max.z;
                if (Math.Abs(di) < 1e-9f)
                {
                    if (oi < lo || oi > hi) { tEnter = 0; return false; }
                    continue;
                }
                float t1 = (lo - oi) / di, t2 = (hi - oi) / di;
                if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
                tMin = Math.Max(tMin, t1);
                tMax = Math.Min(tMax, t2);
            }
            tEnter = tMin;
            return tMin <= tMax && tMin >= 0f;
        }

        // World axis-aligned box around a local box (center, size) placed by a transform.
        internal static Bounds WorldBounds(Transform t, Vector3 center, Vector3 size)
        {
            Vector3 e = size * 0.5f;
            Vector3 min = new Vector3(float.PositiveInfinity, float.PositiveInfinity, float.PositiveInfinity);
            Vector3 max = -min;
            for (int i = 0; i < 8; i++)
            {
                Vector3 local = center + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z);
                Vector3 w = t.TransformPoint(local);
                min = new Vector3(Math.Min(min.x, w.x), Math.Min(min.y, w.y), Math.Min(min.z, w.z));
                max = new Vector3(Math.Max(max.x, w.x), Math.Max(max.y, w.y), Math.Max(max.z, w.z));
            }
            return new Bounds((min + max) * 0.5f, max - min);
        }
    }
}
