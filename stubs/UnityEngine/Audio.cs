// Stand-in for UnityEngine.AudioSource, AudioClip, AudioListener (Unity engine): playback state on game time; nothing is heard.
using System;

namespace UnityEngine
{
    public enum AudioRolloffMode { Logarithmic, Linear, Custom }

    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioListener : Behaviour
    {
        public static float volume = 1f;
        public static bool pause;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool playOnAwake = true;   // as in Unity: plays its clip when it comes alive or is enabled again
        public float spatialBlend;
        public AudioRolloffMode rolloffMode;
        public float maxDistance = 500f;
        float _volume = 1f, _pitch = 1f;
        bool playing;
        int owner; // instance id that started playing: a clone made by Instantiate is not playing
        float position, since;

        public float volume { get { return _volume; } set { _volume = Mathf.Clamp01(value); } }

        // A pitch change applies from now on: the time played so far is kept at the old rate.
        public float pitch
        {
            get { return _pitch; }
            set { Fold(); _pitch = Mathf.Clamp(value, -3f, 3f); }
        }

        void Fold()
        {
            Own();
            if (playing) position += (Time.time - since) * Math.Abs(_pitch);
            since = Time.time;
        }

        // Playback state belongs to the source that started it; a copy made by Instantiate starts silent.
        void Own()
        {
            if (owner == GetInstanceID()) return;
            owner = GetInstanceID();
            playing = false;
            position = 0f;
        }

        float Played { get { Own(); return playing ? position + (Time.time - since) * Math.Abs(_pitch) : position; } }

        // Playback position in seconds of the clip.
        public float time
        {
            get
            {
                if (clip == null || clip.length <= 0f) return 0f;
                float p = Played;
                return loop ? p % clip.length : Math.Min(p, clip.length);
            }
            set { Own(); position = Math.Max(0f, value); since = Time.time; }
        }

        bool Live { get { return enabled && gameObject.activeInHierarchy; } }

        void OnEnable() { if (playOnAwake && clip != null) Play(); }

        // From Play until Stop, or until the clip's length has played (never, when looping).
        // Disabling the source or its object stops it, as in Unity.
        public bool isPlaying
        {
            get
            {
                Own();
                if (!Live) { playing = false; position = 0f; }
                if (playing && (clip == null || (!loop && Played >= clip.length))) { playing = false; position = 0f; }
                return playing;
            }
        }

        public void Play()
        {
            if (clip == null || !Live) { Debug.LogWarning("AudioSource.Play: " + (clip == null ? "no clip" : "disabled source") + " on " + name); return; }
            Own();
            playing = true;
            position = 0f;
            since = Time.time;
        }

        public void Stop()
        {
            playing = false;
            position = 0f;
        }

        // As Unity: a temporary "One shot audio" object at the point, destroyed when the clip has played.
        public static void PlayClipAtPoint(AudioClip c, Vector3 position) { PlayClipAtPoint(c, position, 1f); }

        public static void PlayClipAtPoint(AudioClip c, Vector3 position, float volume)
        {
            if (c == null) return;
            GameObject go = new GameObject("One shot audio");
            go.transform.position = position;
            AudioSource s = go.AddComponent<AudioSource>();
            s.clip = c;
            s.spatialBlend = 1f;
            s.volume = volume;
            s.Play();
            Object.Destroy(go, c.length * (Time.timeScale < 0.01f ? 0.01f : Time.timeScale));
        }
    }
}
