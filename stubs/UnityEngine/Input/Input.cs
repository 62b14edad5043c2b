// Stand-in for UnityEngine (Unity engine): Input (keys, mouse, touches) as the host sets it for the next frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, Delete = 127,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow, F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift = 303, LeftShift, RightControl, LeftControl, Mouse0 = 323, Mouse1, Mouse2
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        // Held state set by the host; the Down/Up edges are taken from it at the start of each frame.
        static readonly HashSet<KeyCode> s_Set = new HashSet<KeyCode>(), s_Held = new HashSet<KeyCode>(), s_Down = new HashSet<KeyCode>(), s_Up = new HashSet<KeyCode>();
        static readonly List<Touch> s_Pending = new List<Touch>();
        static Touch[] s_Touches = new Touch[0];
        static Vector3 s_SetMouse;
        public static Vector3 mousePosition { get; private set; }
        public static int touchCount { get { return s_Touches.Length; } }
        public static Touch GetTouch(int index) { return s_Touches[index]; }
        public static bool GetKey(KeyCode key) { return s_Held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return s_Down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return s_Up.Contains(key); }
        public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }

        /// Host: a key (or KeyCode.Mouse0..2) is down or up from the next frame on.
        public static void SetKey(KeyCode key, bool down) { if (down) s_Set.Add(key); else s_Set.Remove(key); }
        /// Host: the mouse is at this screen pixel from the next frame on.
        public static void SetMouse(Vector2 position) { s_SetMouse = position; }
        /// Host: a finger's phase and screen position for the next frame; it also drives mouse button 0, as Unity's touch simulation does.
        public static void SetTouch(int fingerId, TouchPhase phase, Vector2 position)
        {
            s_Pending.RemoveAll(t => t.fingerId == fingerId);
            s_Pending.Add(new Touch { fingerId = fingerId, phase = phase, position = position });
            if (fingerId == 0) { SetMouse(position); SetKey(KeyCode.Mouse0, phase != TouchPhase.Ended && phase != TouchPhase.Canceled); }
        }

        internal static void NextFrame()
        {
            s_Down.Clear(); s_Up.Clear();
            foreach (KeyCode k in s_Set) if (!s_Held.Contains(k)) s_Down.Add(k);
            foreach (KeyCode k in s_Held) if (!s_Set.Contains(k)) s_Up.Add(k);
            s_Held.Clear(); s_Held.UnionWith(s_Set);
            mousePosition = s_SetMouse;
            s_Touches = s_Pending.ToArray();
            // A finger that began or moved stays on the screen as stationary until the host moves or lifts it; an ended one leaves.
            s_Pending.RemoveAll(t => t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled);
            for (int i = 0; i < s_Pending.Count; i++) { Touch t = s_Pending[i]; t.phase = TouchPhase.Stationary; s_Pending[i] = t; }
        }

        internal static void Reset()
        {
            s_Set.Clear(); s_Held.Clear(); s_Down.Clear(); s_Up.Clear(); s_Pending.Clear();
            s_Touches = new Touch[0]; s_SetMouse = mousePosition = Vector3.zero;
        }
    }
}
