// Stand-in for the Unity engine (plain, no renderer): Input, fed by the host (keys pressed for one frame, a mouse position); no touches.

using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Return = 13,
        Escape = 27,
        Space = 32,
        Alpha0 = 48,
        Alpha1 = 49,
        Alpha2 = 50,
        Alpha3 = 51,
        Alpha4 = 52,
        Alpha5 = 53,
        Alpha6 = 54,
        Alpha7 = 55,
        Alpha8 = 56,
        Alpha9 = 57,
        A = 97,
        B = 98,
        C = 99,
        D = 100,
        E = 101,
        F = 102,
        G = 103,
        H = 104,
        I = 105,
        J = 106,
        K = 107,
        L = 108,
        M = 109,
        N = 110,
        O = 111,
        P = 112,
        Q = 113,
        R = 114,
        S = 115,
        T = 116,
        U = 117,
        V = 118,
        W = 119,
        X = 120,
        Y = 121,
        Z = 122,
        Delete = 127,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
        Mouse0 = 323,
        Mouse1 = 324,
        Mouse2 = 325
    }

    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Stationary = 2,
        Ended = 3,
        Canceled = 4
    }

    public struct Touch
    {
        public TouchPhase phase { get; set; }
    }

    /// <summary>
    /// A key press given with PressKey is seen in the next frame: GetKeyDown and GetKey are true during
    /// that frame. No mouse is fed: the host taps through the EventSystem.
    /// </summary>
    public static class Input
    {
        private static readonly HashSet<KeyCode> s_pendingKeys = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> s_frameKeys = new HashSet<KeyCode>();

        /// <summary>
        /// Stand-in only: the key counts as pressed (down, held and released) during the next frame.
        /// </summary>
        public static void PressKey(KeyCode _key)
        {
            s_pendingKeys.Add(_key);
        }

        public static Vector3 mousePosition
        {
            get { return Vector3.zero; }
        }

        public static bool GetKeyDown(KeyCode _key)
        {
            return s_frameKeys.Contains(_key);
        }

        public static bool GetKey(KeyCode _key)
        {
            return s_frameKeys.Contains(_key);
        }

        public static bool GetMouseButtonDown(int _button)
        {
            return false;
        }

        public static bool GetMouseButton(int _button)
        {
            return false;
        }

        /// <summary>
        /// Always 0: there are no touches.
        /// </summary>
        public static int touchCount
        {
            get { return 0; }
        }

        public static bool simulateMouseWithTouches { get; set; } = true;

        /// <summary>
        /// There are no touches: returns an empty Touch.
        /// </summary>
        public static Touch GetTouch(int _index)
        {
            return new Touch();
        }

        internal static void BeginFrame()
        {
            s_frameKeys.Clear();
            s_frameKeys.UnionWith(s_pendingKeys);
            s_pendingKeys.Clear();
        }

        internal static void EndFrame()
        {
            s_frameKeys.Clear();
        }

        internal static void ResetState()
        {
            s_pendingKeys.Clear();
            s_frameKeys.Clear();
            simulateMouseWithTouches = true;
        }
    }
}
