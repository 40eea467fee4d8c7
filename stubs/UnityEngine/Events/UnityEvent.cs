// Stand-in for UnityEngine.Events (Unity engine): UnityAction delegates and UnityEvent with run-time listeners and inspector-wired (persistent) calls.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>An inspector-wired call: a public method of the target (or of a component on the target GameObject),
    /// with no parameter or one parameter given by `argument` (or, when it is left out, by the event's own value).</summary>
    [Serializable]
    public class PersistentCall
    {
        public Object target;
        public string methodName;
        public string argument;

        internal void Invoke(object[] eventArgs)
        {
            if (target == null || string.IsNullOrEmpty(methodName)) return;
            List<object> owners = new List<object> { target };
            GameObject go = target as GameObject;
            if (go != null) foreach (Component c in go.GetComponents<Component>()) owners.Add(c);
            foreach (object owner in owners)
                foreach (MethodInfo m in owner.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance))
                {
                    if (m.Name != methodName) continue;
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length == 0) { m.Invoke(owner, null); return; }
                    if (ps.Length != 1) continue;
                    Type t = ps[0].ParameterType;
                    if (argument != null)
                        m.Invoke(owner, new object[] { t.IsEnum ? Enum.Parse(t, argument) : Convert.ChangeType(argument, t, System.Globalization.CultureInfo.InvariantCulture) });
                    else if (eventArgs.Length == 1 && (eventArgs[0] == null || t.IsInstanceOfType(eventArgs[0])))
                        m.Invoke(owner, eventArgs);
                    else continue;
                    return;
                }
            Debug.LogError("UnityEvent: no public method " + methodName + " on " + target.name);
        }
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        public List<PersistentCall> persistentCalls = new List<PersistentCall>();
        [NonSerialized] private List<Delegate> listeners;

        protected void Add(Delegate d) { if (listeners == null) listeners = new List<Delegate>(); listeners.Add(d); }
        protected void Remove(Delegate d) { if (listeners != null) listeners.Remove(d); }

        /// <summary>Removes the run-time listeners (persistent calls stay, as in Unity).</summary>
        public void RemoveAllListeners() { if (listeners != null) listeners.Clear(); }

        /// <summary>Persistent calls first, then a snapshot of the run-time listeners in the order they were added.</summary>
        protected void Fire(object[] args, Action<Delegate> call)
        {
            if (persistentCalls != null) foreach (PersistentCall p in persistentCalls.ToArray()) if (p != null) p.Invoke(args);
            if (listeners != null) foreach (Delegate d in listeners.ToArray()) call(d);
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { Add(call); }
        public void RemoveListener(UnityAction call) { Remove(call); }
        public void Invoke() { Fire(new object[0], d => ((UnityAction)d)()); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { Add(call); }
        public void RemoveListener(UnityAction<T0> call) { Remove(call); }
        public void Invoke(T0 arg0) { Fire(new object[] { arg0 }, d => ((UnityAction<T0>)d)(arg0)); }
    }
}
