// Stand-in for UnityEngine.MonoBehaviour (Unity engine): base of scripts; coroutines on the stand-in's frame loop.
using System.Collections;

namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity's class, this stub offers no string-named coroutines, Invoke or print.
    /// </summary>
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
            return Coroutines.Start(this, routine);
        }

        public void StopCoroutine(IEnumerator routine) { Coroutines.Stop(this, routine); }
        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.done = true; }
        public void StopAllCoroutines() { Coroutines.StopAll(this); }
    }
}
