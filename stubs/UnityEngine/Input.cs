// Stand-in for UnityEngine.Input, Touch, TouchPhase and KeyCode: the mouse, the one touch and the keys as the host feeds them through InputFeed.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3 }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum KeyCode
    {
        Escape = 27,
        Mouse0 = 323
    }

    public static class Input
    {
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
            return new Touch { fingerId = 0, position = InputFeed.s_position, phase = phase };
        }
        public static bool GetKeyDown(KeyCode key) { return InputFeed.s_keysDown.Contains(key) || key == KeyCode.Mouse0 && GetMouseButtonDown(0); }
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
        internal static readonly HashSet<KeyCode> s_keysDown = new HashSet<KeyCode>();

        // pressed in the next frame at screen point (x, y), released in the frame after
        public static void Tap(float x, float y) { s_pending.Enqueue(new Event { kind = Kind.Tap, pos = new Vector2(x, y) }); }
        // pressed (or moved while held) at (x, y) from the next frame until Release
        public static void Press(float x, float y) { s_pending.Enqueue(new Event { kind = Kind.Press, pos = new Vector2(x, y) }); }
        public static void Release() { s_pending.Enqueue(new Event { kind = Kind.Release }); }
        // down in the next frame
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

            s_keysDown.Clear();
            s_keysDown.UnionWith(s_pendingKeys);
            s_pendingKeys.Clear();
        }

        internal static void Clear()
        {
            s_pending.Clear();
            s_pendingKeys.Clear();
            s_releaseNext = s_held = s_pressedThisFrame = s_releasedThisFrame = false;
            s_position = Vector3.zero;
            s_delta = Vector2.zero;
            s_keysDown.Clear();
        }
    }
}
