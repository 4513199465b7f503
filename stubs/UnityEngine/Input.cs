// Stand-in for UnityEngine.Input, Touch, TouchPhase and KeyCode: the mouse, the one touch and the keys as the host feeds them through InputFeed.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 rawPosition { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306, RightAlt = 307, LeftAlt = 308,
        Menu = 319,
        Mouse0 = 323, Mouse1 = 324, Mouse2 = 325
    }

    public static class Input
    {
        public static bool multiTouchEnabled { get; set; } = true;
        public static bool simulateMouseWithTouches { get; set; } = true;
        public static bool touchSupported { get { return true; } }

        public static Vector3 mousePosition { get { return InputFeed.s_position; } }

        public static bool GetMouseButton(int button) { return button == 0 && InputFeed.s_held; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && InputFeed.s_pressedThisFrame; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && InputFeed.s_releasedThisFrame; }

        public static int touchCount { get { return InputFeed.s_held || InputFeed.s_releasedThisFrame ? 1 : 0; } }
        public static Touch GetTouch(int index)
        {
            if (index != 0 || touchCount == 0) throw new System.ArgumentException("Index out of bounds.");
            TouchPhase phase = InputFeed.s_pressedThisFrame ? TouchPhase.Began
                : InputFeed.s_releasedThisFrame ? TouchPhase.Ended
                : InputFeed.s_delta != Vector2.zero ? TouchPhase.Moved : TouchPhase.Stationary;
            Vector2 pos = InputFeed.s_position;
            return new Touch { fingerId = 0, position = pos, rawPosition = pos, deltaPosition = InputFeed.s_delta, deltaTime = Time.deltaTime, tapCount = 1, phase = phase };
        }
        public static Touch[] touches { get { return touchCount == 0 ? new Touch[0] : new[] { GetTouch(0) }; } }

        public static bool anyKey { get { return InputFeed.s_held || InputFeed.s_keysHeld.Count > 0; } }
        public static bool anyKeyDown { get { return InputFeed.s_pressedThisFrame || InputFeed.s_keysDown.Count > 0; } }

        public static bool GetKey(KeyCode key) { return InputFeed.s_keysHeld.Contains(key) || key == KeyCode.Mouse0 && GetMouseButton(0); }
        public static bool GetKeyDown(KeyCode key) { return InputFeed.s_keysDown.Contains(key) || key == KeyCode.Mouse0 && GetMouseButtonDown(0); }
        public static bool GetKeyUp(KeyCode key) { return InputFeed.s_keysUp.Contains(key) || key == KeyCode.Mouse0 && GetMouseButtonUp(0); }
    }

    // The host's side of the input: taps, presses and keys, applied at the start of the next frame.
    public static class InputFeed
    {
        enum Kind { Tap, Press, Release }
        struct Event { public Kind kind; public Vector2 pos; }

        static readonly Queue<Event> s_pending = new Queue<Event>();
        static readonly List<KeyCode> s_pendingKeys = new List<KeyCode>();
        static bool s_releaseNext;

        internal static bool s_held, s_pressedThisFrame, s_releasedThisFrame;
        internal static Vector3 s_position;
        internal static Vector2 s_delta;
        internal static readonly HashSet<KeyCode> s_keysHeld = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> s_keysDown = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> s_keysUp = new HashSet<KeyCode>();

        // pressed in the next frame at screen point (x, y), released in the frame after
        public static void Tap(float x, float y) { s_pending.Enqueue(new Event { kind = Kind.Tap, pos = new Vector2(x, y) }); }
        // pressed (or moved while held) at (x, y) from the next frame until Release
        public static void Press(float x, float y) { s_pending.Enqueue(new Event { kind = Kind.Press, pos = new Vector2(x, y) }); }
        public static void Release() { s_pending.Enqueue(new Event { kind = Kind.Release }); }
        // down in the next frame, up in the frame after
        public static void PressKey(KeyCode key) { s_pendingKeys.Add(key); }

        // one pointer change a frame, so that each tap is seen pressed and then released
        internal static void BeginFrame()
        {
            s_pressedThisFrame = s_releasedThisFrame = false;
            s_delta = Vector2.zero;
            if (s_releaseNext)
            {
                s_releaseNext = false;
                s_held = false;
                s_releasedThisFrame = true;
            }
            else if (s_pending.Count > 0)
            {
                Event e = s_pending.Dequeue();
                switch (e.kind)
                {
                    case Kind.Tap:
                    case Kind.Press:
                        if (s_held) s_delta = e.pos - (Vector2)s_position;
                        else s_pressedThisFrame = true;
                        s_held = true;
                        s_position = e.pos;
                        s_releaseNext = e.kind == Kind.Tap;
                        break;
                    case Kind.Release:
                        if (s_held) { s_held = false; s_releasedThisFrame = true; }
                        break;
                }
            }

            s_keysUp.Clear();
            s_keysUp.UnionWith(s_keysHeld);
            s_keysHeld.Clear();
            s_keysDown.Clear();
            foreach (KeyCode k in s_pendingKeys) { s_keysDown.Add(k); s_keysHeld.Add(k); s_keysUp.Remove(k); }
            s_pendingKeys.Clear();
        }

        internal static void Clear()
        {
            s_pending.Clear();
            s_pendingKeys.Clear();
            s_releaseNext = s_held = s_pressedThisFrame = s_releasedThisFrame = false;
            s_position = Vector3.zero;
            s_delta = Vector2.zero;
            s_keysHeld.Clear();
            s_keysDown.Clear();
            s_keysUp.Clear();
        }
    }
}
