// Stand-in for the Unity engine: Input. There is no device here: the pointer stays at the origin and
// no mouse button or key is ever held, pressed or released.
namespace UnityEngine
{
    public static class Input
    {
        public static Vector3 mousePosition { get { return Vector3.zero; } }

        public static bool GetMouseButton(int button) { return false; }
        public static bool GetMouseButtonDown(int button) { return false; }
        public static bool GetMouseButtonUp(int button) { return false; }

        public static bool GetKey(KeyCode key) { return false; }
        public static bool GetKeyDown(KeyCode key) { return false; }
    }

    public enum KeyCode
    {
        Escape = 27,
        Q = 113,
        Z = 122,
    }
}
