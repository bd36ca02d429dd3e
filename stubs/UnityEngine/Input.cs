// Stand-in for the Unity engine: Input (touches, mouse, keys as set by EngineHost), Touch, KeyCode.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum TouchPhase { Began = 0, Stationary = 2, Ended = 3, Canceled = 4 }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum KeyCode
    {
        Escape = 27
    }

    public static class Input
    {
        internal static Touch[] touchList = new Touch[0];
        internal static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        static bool held, up;

        public static int touchCount => touchList.Length;
        public static Touch[] touches => touchList.ToArray();
        public static bool GetMouseButtonUp(int button) => button == 0 && up;
        // A key pressed by the host is pressed and released within the next frame.
        public static bool GetKeyUp(KeyCode key) => pressed.Contains(key);

        internal static void SetMouse(bool leftHeld)
        {
            up |= !leftHeld && held;
            held = leftHeld;
        }
        // End of frame: the up flag cleared; ended touches lifted, the others rest.
        internal static void EndFrame()
        {
            pressed.Clear();
            up = false;
            touchList = touchList.Where(t => t.phase != TouchPhase.Ended && t.phase != TouchPhase.Canceled)
                .Select(t => { t.phase = TouchPhase.Stationary; return t; }).ToArray();
        }
        internal static void Reset()
        {
            EndFrame();
            touchList = new Touch[0];
            held = false;
        }
    }
}
