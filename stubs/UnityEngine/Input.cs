// Stand-in for the Unity engine: Input with nothing pressed (no touches, no keys; the mouse at zero unless a host moves it), Touch, TouchPhase and KeyCode.
namespace UnityEngine
{
    public enum TouchPhase
    {
        Moved = 1
    }

    public struct Touch
    {
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum KeyCode
    {
        None = 0,
        Escape = 27,
        A = 97, B = 98, D = 100, H = 104, M = 109,
        N = 110, S = 115, T = 116, X = 120, F4 = 285
    }

    public static class Input
    {
        public static bool multiTouchEnabled { get; set; } = true;

        // Where the finger is, in screen pixels (y up); a host playing a player's input sets it.
        public static Vector3 mousePosition { get; set; }

        public static bool GetMouseButtonDown(int button)
        {
            return false;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return false;
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return false;
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return false;
        }
    }
}
