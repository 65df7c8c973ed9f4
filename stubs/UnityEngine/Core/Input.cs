// Stands in for UnityEngine.Input on a machine with no keyboard, mouse or touch screen: no key is down,
// no button pressed, no touch.
using System;

namespace UnityEngine
{
    // Unity 的键值 (只列用到的)
    public enum KeyCode
    {
        A = 97, B = 98, C = 99, D = 100, E = 101, F = 102, H = 104, I = 105, J = 106, K = 107, L = 108, M = 109,
        O = 111, Q = 113, R = 114, S = 115, U = 117, V = 118, W = 119, X = 120, Z = 122, RightArrow = 275, LeftArrow = 276
    }

    public enum TouchPhase { Began }

    public struct Touch
    {
        public TouchPhase phase { get; }
    }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) { return false; }
        public static bool GetKeyUp(KeyCode key) { return false; }
        public static bool GetMouseButtonDown(int button) { return false; }
        public static Vector3 mousePosition { get { return Vector3.zero; } }
        public static int touchCount { get { return 0; } }

        public static Touch GetTouch(int index) { throw new ArgumentOutOfRangeException(nameof(index), "Index out of bounds: no touches."); }
    }
}
