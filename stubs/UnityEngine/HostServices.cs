// Stand-in host controls for the engine services (no Unity counterpart): input for the coming frame, screen size,
// PlayerPrefs view, and the per-frame and reset work of the services.
using System.Collections.Generic;

namespace UnityEngine
{
    public static partial class Host
    {
        static partial void ResetServices()
        {
            WWW.CancelAll();
            Input.Reset();
            Screen.Reset();
            PlayerPrefs.ForgetCache();
            Random.ResetForHost();
            AudioListener.volume = 1f;
            AudioListener.pause = false;
            RenderSettings.Reset();
            Caching.Reset();
        }

        static partial void EndFrameServices()
        {
            WWW.CompletePending();
            Input.EndFrame();
        }

        // Down this frame, up the next.
        public static void PressKey(KeyCode key)
        {
            Input.SetKey(key, true);
            Input.releaseNext.Add(key);
        }

        // Button 0 left, 1 right, 2 middle; the position is in screen pixels from the bottom left.
        public static void SetMouse(int button, bool held, Vector3 position) { Input.SetMouse(button, held, position); }

        // The touches of the coming frame only.
        public static void SetTouches(params Touch[] touches) { Input.current = touches == null ? new Touch[0] : (Touch[])touches.Clone(); }

        // Every PlayerPrefs key with its value (int, float or string), sorted by key.
        public static SortedDictionary<string, object> PlayerPrefsSnapshot()
        {
            return new SortedDictionary<string, object>(PlayerPrefs.Store, System.StringComparer.Ordinal);
        }
    }
}
