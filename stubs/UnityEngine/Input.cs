// Part of the plain stand-in for the Unity engine: Input (touches, keys), fed by EngineHost.SetTouches/PressKey.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        static Touch[] nextTouches = new Touch[0], touchList = new Touch[0], lastTouches = new Touch[0];
        static readonly HashSet<KeyCode> nextKeys = new HashSet<KeyCode>(), keys = new HashSet<KeyCode>();

        public static int touchCount { get { return touchList.Length; } }
        public static Touch GetTouch(int index) { return touchList[index]; }
        // a phone has no mouse: the pointer stays at the origin, no button is down
        public static Vector3 mousePosition { get { return Vector3.zero; } }
        public static bool GetMouseButton(int b) { return false; }
        public static bool GetMouseButtonDown(int b) { return false; }
        public static bool GetMouseButtonUp(int b) { return false; }
        public static bool GetKey(KeyCode key) { return keys.Contains(key); }
        /// <summary>
        /// Any axis name gives 0 in this stub, even one that no axis is set up for; Unity throws an
        /// ArgumentException for an undefined axis name.
        /// </summary>
        public static float GetAxis(string name) { return 0f; }

        internal static void SetTouches(Touch[] t) { nextTouches = t ?? new Touch[0]; }
        internal static void PressKey(KeyCode key) { nextKeys.Add(key); }

        // called at the start of each frame: what the host set becomes this frame's input
        internal static void BeginFrame()
        {
            lastTouches = touchList;
            touchList = nextTouches.Select(t =>
            {
                if (t.deltaPosition == Vector2.zero)
                {
                    foreach (var p in lastTouches)
                    {
                        if (p.fingerId == t.fingerId && p.phase != TouchPhase.Ended && t.phase != TouchPhase.Began)
                        {
                            t.deltaPosition = t.position - p.position;
                        }
                    }
                }
                t.deltaTime = Time.deltaTime;
                return t;
            }).ToArray();
            keys.Clear();
            keys.UnionWith(nextKeys);
            nextKeys.Clear();
        }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52, Alpha5 = 53, Alpha6 = 54, Alpha7 = 55, Alpha8 = 56, Alpha9 = 57,
        A = 97, B = 98, C = 99, D = 100, E = 101, F = 102, G = 103, H = 104, I = 105, J = 106, K = 107, L = 108, M = 109,
        N = 110, O = 111, P = 112, Q = 113, R = 114, S = 115, T = 116, U = 117, V = 118, W = 119, X = 120, Y = 121, Z = 122,
        Delete = 127, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
        F1 = 282, F2 = 283, F3 = 284, F4 = 285, F5 = 286, F6 = 287, F7 = 288, F8 = 289, F9 = 290, F10 = 291, F11 = 292, F12 = 293,
        RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306, RightAlt = 307, LeftAlt = 308,
        Menu = 319, Mouse0 = 323, Mouse1 = 324, Mouse2 = 325
    }
}
