// Stand-in for UnityEngine.Light and Animator (Unity engine): light and animation state kept as set; nothing is lit or animated.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum LightShadows { None, Hard, Soft }

    public class Light : Behaviour
    {
        public Color color = Color.white;
        public float intensity = 1f;
        public LightShadows shadows;
    }

    public class Animator : Behaviour
    {
        public float speed = 1f;
        Dictionary<string, int> ints;
        int owner; // instance id the parameters belong to: a clone made by Instantiate starts with none, as in Unity

        Dictionary<string, int> Ints
        {
            get
            {
                if (ints == null || owner != GetInstanceID()) { ints = new Dictionary<string, int>(); owner = GetInstanceID(); }
                return ints;
            }
        }

        public void SetInteger(string name, int value) { Ints[name] = value; }

        public int GetInteger(string name)
        {
            int v;
            return Ints.TryGetValue(name, out v) ? v : 0;
        }

        public void StopPlayback() { }
    }
}
