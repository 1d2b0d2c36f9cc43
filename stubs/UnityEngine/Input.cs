// Stand-in for UnityEngine.Input: keys, touches, mouse and tilt as the host sets them for the
// next frame; a key or touch begun is reported down for one frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Escape = 27,
        Space = 32,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> up = new HashSet<KeyCode>();
        static readonly List<Touch> touches = new List<Touch>();
        static bool mouseDown;

        public static Vector3 acceleration { get; set; }
        public static Vector3 mousePosition { get; set; }

        public static int touchCount
        {
            get { return touches.Count; }
        }

        public static Touch GetTouch(int index)
        {
            return touches[index];
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return down.Contains(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return up.Contains(key);
        }

        public static bool GetMouseButtonDown(int button)
        {
            // Only button 0 can read down here, and only from a touch begun through SetTouches,
            // where Unity reports each mouse button.
            return button == 0 && mouseDown;
        }

        /// <summary>No device here has a wheel or stick: every axis reads 0.</summary>
        public static float GetAxisRaw(string axisName)
        {
            return 0f;
        }

        public static float GetAxis(string axisName)
        {
            return GetAxisRaw(axisName);
        }

        /// <summary>Host: a key pressed this frame and released the next.</summary>
        public static void PressKey(KeyCode key)
        {
            down.Add(key);
        }

        /// <summary>Host: the touches of the next frame (finger ids in order); none clears them.</summary>
        public static void SetTouches(params Vector2[] positions)
        {
            List<Touch> next = new List<Touch>();
            for (int i = 0; i < positions.Length; i++)
            {
                Touch t = new Touch { fingerId = i, position = positions[i], phase = TouchPhase.Began };
                if (i < touches.Count)
                {
                    t.deltaPosition = positions[i] - touches[i].position;
                    t.phase = t.deltaPosition == Vector2.zero ? TouchPhase.Stationary : TouchPhase.Moved;
                }
                next.Add(t);
            }
            // Fingers left out of the new list vanish without an Ended phase, unlike Unity, which
            // reports a lifted touch as Ended for one frame.
            touches.Clear();
            touches.AddRange(next);
            if (positions.Length > 0)
            {
                mouseDown = mouseDown || next[0].phase == TouchPhase.Began;
                mousePosition = positions[0];
            }
        }

        internal static void EndFrame()
        {
            up.Clear();
            up.UnionWith(down);
            down.Clear();
            mouseDown = false;
            for (int i = 0; i < touches.Count; i++)
            {
                Touch t = touches[i];
                if (t.phase == TouchPhase.Began || t.phase == TouchPhase.Moved)
                {
                    t.phase = TouchPhase.Stationary;
                    t.deltaPosition = Vector2.zero;
                    touches[i] = t;
                }
            }
        }

        internal static void Reset()
        {
            down.Clear();
            up.Clear();
            touches.Clear();
            mouseDown = false;
            acceleration = Vector3.zero;
            mousePosition = Vector3.zero;
        }
    }
}
