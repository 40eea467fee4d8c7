// Stand-in for UnityEngine.Input, KeyCode, Touch, TouchPhase (Unity engine): keys, mouse and touches that the host gives for the current frame.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Only a subset of Unity's key codes is defined here, so keys outside this list cannot be
    /// named or pressed.
    /// </summary>
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
        Menu = 319,
        Mouse0 = 323, Mouse1, Mouse2
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public TouchPhase phase { get; set; }
    }

    /// <summary>
    /// Unlike Unity's Input, this stub offers no GetKey, GetAxis or GetButton, so a held key can be
    /// seen only on the frames where it goes down or comes up.
    /// </summary>
    public static class Input
    {
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>(),
            releaseNext = new HashSet<KeyCode>();
        internal static readonly bool[] mouseHeld = new bool[3], mouseDown = new bool[3], mouseUp = new bool[3];
        internal static Touch[] current = new Touch[0];

        public static Vector3 mousePosition { get; internal set; }

        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }

        public static bool GetMouseButton(int button) { return button >= 0 && button < 3 && mouseHeld[button]; }
        public static bool GetMouseButtonDown(int button) { return button >= 0 && button < 3 && mouseDown[button]; }
        public static bool GetMouseButtonUp(int button) { return button >= 0 && button < 3 && mouseUp[button]; }

        public static int touchCount { get { return current.Length; } }
        public static Touch[] touches { get { return (Touch[])current.Clone(); } }

        public static Touch GetTouch(int index)
        {
            if (index < 0 || index >= current.Length) throw new System.ArgumentException("Index out of bounds.");
            return current[index];
        }

        // Held state changes: a new hold is "down" and a release is "up" for this frame.
        internal static void SetKey(KeyCode key, bool isHeld)
        {
            if (isHeld && held.Add(key)) down.Add(key);
            if (!isHeld && held.Remove(key)) up.Add(key);
        }

        internal static void SetMouse(int button, bool isHeld, Vector3 position)
        {
            mousePosition = position;
            if (isHeld && !mouseHeld[button]) mouseDown[button] = true;
            if (!isHeld && mouseHeld[button]) mouseUp[button] = true;
            mouseHeld[button] = isHeld;
        }

        // End of frame: this frame's downs, ups and touches are over; keys pressed with PressKey are released.
        internal static void EndFrame()
        {
            down.Clear();
            up.Clear();
            foreach (KeyCode k in releaseNext) SetKey(k, false);
            releaseNext.Clear();
            System.Array.Clear(mouseDown, 0, 3);
            System.Array.Clear(mouseUp, 0, 3);
            current = new Touch[0];
        }

        internal static void Reset()
        {
            held.Clear();
            releaseNext.Clear();
            System.Array.Clear(mouseHeld, 0, 3);
            EndFrame();
            mousePosition = Vector3.zero;
        }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Screen
    {
        public static int width { get; internal set; }
        public static int height { get; internal set; }
        public static float dpi { get; internal set; }
        public static int sleepTimeout = SleepTimeout.SystemSetting;

        internal static void Reset()
        {
            // The screen is a fixed 1280 by 720 at 96 dpi here until the host changes it, whereas
            // Unity reports the real window or display.
            width = 1280;
            height = 720;
            dpi = 96f;
            sleepTimeout = SleepTimeout.SystemSetting;
        }

        static Screen() { Reset(); }
    }
}
