// Stand-in for the Unity engine: Input. There is no device: the start program feeds the state with
// Input.SetMousePosition, Input.SetMouseButton and Input.SetKey between frames; a press or release
// fed before EngineLoop.Step shows as GetMouseButtonDown/Up, GetKeyDown/Up during that frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        static Vector3 s_mousePosition;
        static Dictionary<KeyCode, bool> s_held = new Dictionary<KeyCode, bool>();
        static Dictionary<KeyCode, int> s_downFrame = new Dictionary<KeyCode, int>();
        static Dictionary<KeyCode, int> s_upFrame = new Dictionary<KeyCode, int>();

        // ---- feeding (the start program) ----
        /// <summary>Moves the pointer (screen pixels, origin bottom left).</summary>
        public static void SetMousePosition(Vector3 position) { s_mousePosition = position; }

        /// <summary>Presses or releases a mouse button (0 left, 1 right, 2 middle) for the next frame.</summary>
        public static void SetMouseButton(int button, bool pressed) { SetKey(KeyCode.Mouse0 + button, pressed); }

        /// <summary>Presses or releases a key for the next frame.</summary>
        public static void SetKey(KeyCode key, bool pressed)
        {
            if (Held(key) == pressed) return;
            s_held[key] = pressed;
            (pressed ? s_downFrame : s_upFrame)[key] = Time.frameCount + 1;
        }

        static bool Held(KeyCode key)
        {
            bool held;
            return s_held.TryGetValue(key, out held) && held;
        }

        static bool InThisFrame(Dictionary<KeyCode, int> frames, KeyCode key)
        {
            int frame;
            return frames.TryGetValue(key, out frame) && frame == Time.frameCount;
        }

        // ---- reading (the game) ----
        public static Vector3 mousePosition { get { return s_mousePosition; } }

        public static bool GetMouseButton(int button) { return Held(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonDown(int button) { return InThisFrame(s_downFrame, KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonUp(int button) { return InThisFrame(s_upFrame, KeyCode.Mouse0 + button); }

        public static bool GetKey(KeyCode key) { return Held(key); }
        public static bool GetKeyDown(KeyCode key) { return InThisFrame(s_downFrame, key); }
    }

    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Return = 13,
        Escape = 27,
        Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6,
    }
}
