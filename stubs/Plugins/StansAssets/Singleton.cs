// Stand-in for Stan's Assets SA.Common.Pattern.Singleton<T> (and the SA.Common.Models namespace): one lazily created, kept-alive component per type.
using UnityEngine;

namespace SA.Common.Pattern
{
    public abstract class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        static T instance;

        // Created on first use on its own GameObject, kept across scene loads; made again if destroyed.
        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new GameObject(typeof(T).Name).AddComponent<T>();
                    Object.DontDestroyOnLoad(instance.gameObject);
                }
                return instance;
            }
        }
    }
}

namespace SA.Common.Models
{
    // Base of the plug-in's result objects.
    public class Result
    {
        public bool IsSucceeded;
        public Result(bool succeeded) { IsSucceeded = succeeded; }
    }
}
