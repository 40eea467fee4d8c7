// Stand-in for UnityEngine.MonoBehaviour (Unity engine): base of scripts; coroutines and Invoke on the stand-in's frame loop.
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) { Debug.LogError("StartCoroutine: routine is null"); return null; }
            if (destroyed || ReferenceEquals(go, null) || go.isAsset || !go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            return Coroutines.Start(this, routine, null);
        }

        public void StopCoroutine(IEnumerator routine) { Coroutines.Stop(this, routine); }
        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.done = true; }
        public void StopAllCoroutines() { Coroutines.StopAll(this, false); }

        public void Invoke(string methodName, float time) { Coroutines.Start(this, InvokeRoutine(methodName, time, -1f), methodName); }
        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Coroutines.Start(this, InvokeRoutine(methodName, time, repeatRate), methodName);
        }
        public void CancelInvoke() { Coroutines.CancelInvoke(this, null); }
        public void CancelInvoke(string methodName) { Coroutines.CancelInvoke(this, methodName); }
        public bool IsInvoking() { return Coroutines.IsInvoking(this, null); }
        public bool IsInvoking(string methodName) { return Coroutines.IsInvoking(this, methodName); }

        IEnumerator InvokeRoutine(string methodName, float time, float rate)
        {
            if (time > 0f) yield return new WaitForSeconds(time); else yield return null;
            while (true)
            {
                if (!Messages.Send(this, methodName))
                {
                    Debug.LogError("Trying to Invoke method: " + GetType().Name + "." + methodName + " couldn't be called.");
                    yield break;
                }
                if (rate <= 0f) yield break;
                yield return new WaitForSeconds(rate);
            }
        }
    }
}
