// Stand-in for Unity's coroutine scheduler (Unity engine): Coroutine, YieldInstruction, WaitForSeconds, WaitForEndOfFrame,
// CustomYieldInstruction, AsyncOperation, run on the stand-in's frame loop in game time.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    // Yielded as a nested IEnumerator: the coroutine waits a frame at a time while keepWaiting is true.
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }

    /// <summary>
    /// Unlike Unity's AsyncOperation, this one has no completed event and no allowSceneActivation;
    /// isDone and progress change only when code inside this assembly or a derived class sets them.
    /// </summary>
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; protected internal set; }
        public float progress { get; protected internal set; }
        public int priority { get; set; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal double until;
        internal int frame;
        internal bool atEndOfFrame;
        internal bool done;
    }

    internal static class Coroutines
    {
        static readonly List<Coroutine> all = new List<Coroutine>();
        static bool endPhase;

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner, routine = routine };
            co.stack.Push(routine);
            all.Add(co);
            Step(co);
            return co;
        }

        // Runs the coroutine up to its next yield; a yielded IEnumerator runs nested until it ends.
        static void Step(Coroutine co)
        {
            while (!co.done)
            {
                IEnumerator top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); co.done = true; break; }
                if (co.done) break;
                if (!more)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) co.done = true;
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator) { co.stack.Push((IEnumerator)y); continue; }
                co.wait = y;
                co.frame = Time.frameCount;
                co.atEndOfFrame = endPhase;
                if (y is WaitForSeconds) co.until = Time.timeD + ((WaitForSeconds)y).seconds;
                break;
            }
            if (!co.done) return;
            // A coroutine waiting on this one goes on at once, as in Unity.
            foreach (Coroutine w in all.ToArray())
                if (ReferenceEquals(w.wait, co) && !w.done && w.frame < Time.frameCount) { w.wait = null; Step(w); }
        }

        static bool Ready(Coroutine co)
        {
            object w = co.wait;
            if (w is WaitForEndOfFrame) return endPhase && (co.frame < Time.frameCount || !co.atEndOfFrame);
            if (endPhase || co.frame >= Time.frameCount) return false;
            if (w is WaitForSeconds) return Time.timeD + 1e-6 >= co.until;
            if (w is Coroutine) return ((Coroutine)w).done;
            if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
            return true;
        }

        // Resumes the coroutines whose wait is over: after Update (atEndOfFrame false) or at the end of the frame.
        internal static void Run(bool atEndOfFrame)
        {
            endPhase = atEndOfFrame;
            foreach (Coroutine co in all.ToArray())
            {
                if (co.done) continue;
                if (co.owner == null) { co.done = true; continue; }
                // A coroutine whose object is inactive is only skipped here, so it stays in the
                // list and resumes once the object is active again; Unity instead stops every
                // coroutine of a behaviour when its GameObject is deactivated.
                if (!co.owner.go.activeInHierarchy) continue;
                if (Ready(co)) Step(co);
            }
            all.RemoveAll(c => c.done);
            endPhase = false;
        }

        internal static void Stop(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (Coroutine co in all)
                if (ReferenceEquals(co.owner, owner) && ReferenceEquals(co.routine, routine)) co.done = true;
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine co in all)
                if (ReferenceEquals(co.owner, owner)) co.done = true;
        }

        internal static void Clear() { all.Clear(); }
    }
}
