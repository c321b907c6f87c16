// Stand-in for UnityEngine's Input: state that the host or a test sets for the next frame (PressKey, AddTouch).
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        static readonly List<KeyCode> keysDown = new List<KeyCode>();
        static readonly List<Touch> frameTouches = new List<Touch>();

        public static bool multiTouchEnabled = true;
        public static Vector3 mousePosition;

        // the key is down during the next Engine.Step
        public static void PressKey(KeyCode key)
        {
            keysDown.Add(key);
        }

        // the touch is seen during the next Engine.Step
        public static void AddTouch(Vector2 position, TouchPhase phase)
        {
            Touch t = new Touch();
            t.position = position;
            t.phase = phase;
            frameTouches.Add(t);
            mousePosition = position;
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return keysDown.Contains(key);
        }

        public static bool anyKeyDown
        {
            get { return keysDown.Count > 0 || frameTouches.Exists(t => t.phase == TouchPhase.Began); }
        }

        public static int touchCount
        {
            get { return frameTouches.Count; }
        }

        public static Touch[] touches
        {
            get { return frameTouches.ToArray(); }
        }

        public static Touch GetTouch(int index)
        {
            return frameTouches[index];
        }

        internal static void EndFrame()
        {
            keysDown.Clear();
            frameTouches.Clear();
        }

        internal static void ResetAll()
        {
            EndFrame();
            multiTouchEnabled = true;
            mousePosition = Vector3.zero;
        }
    }
}
