// Stand-in for the Unity engine: Input. There is no device here: the pointer stays at the origin and
// no key is ever held, pressed or released; mouse button 0 goes down for one frame on a touch (the
// start's tap, with Physics.Point naming the collider under the pointer).
namespace UnityEngine
{
    public static class Input
    {
        static int s_touchFrame = -1;

        /// <summary>A touch on the screen: mouse button 0 is down in the next frame only.</summary>
        public static void Touch() { s_touchFrame = Time.frameCount + 1; }

        public static Vector3 mousePosition { get { return Vector3.zero; } }

        public static bool GetMouseButton(int button) { return false; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && Time.frameCount == s_touchFrame; }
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
