// Stand-in for the game engine's input device, clock, saved values and log. The host holds and
// releases keys and sets the mouse axes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None,
        Space,
        A,
        C,
        D,
        E,
        F,
        G,
        I,
        R,
        S,
        W,
        X,
        LeftShift,
        Mouse0,
        Mouse1,
        Mouse2
    }

    public static class Input
    {
        private static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        private static float mouseX;
        private static float mouseY;

        public static bool GetKey(KeyCode key)
        {
            return held.Contains(key);
        }

        // True only in the frame of the press.
        public static bool GetKeyDown(KeyCode key)
        {
            return pressed.Contains(key);
        }

        public static bool GetMouseButtonDown(int button)
        {
            return GetKeyDown(KeyCode.Mouse0 + button);
        }

        /// <summary>
        /// Fire1 reads only the left mouse button and Fire2 only the right one; Unity's default
        /// input settings also bind them to left Ctrl and left Alt.
        /// </summary>
        public static bool GetButton(string buttonName)
        {
            switch (buttonName)
            {
                case "Fire1":
                    return GetKey(KeyCode.Mouse0);
                case "Fire2":
                    return GetKey(KeyCode.Mouse1);
                default:
                    throw new ArgumentException("Input Button " + buttonName + " is not set up");
            }
        }

        /// <summary>
        /// Horizontal and Vertical read only WASD and jump straight to -1, 0 or 1; Unity's defaults
        /// also read the arrow keys and ease the value in and out over several frames.
        /// </summary>
        public static float GetAxis(string axisName)
        {
            switch (axisName)
            {
                case "Horizontal":
                    return (GetKey(KeyCode.D) ? 1f : 0f) - (GetKey(KeyCode.A) ? 1f : 0f);
                case "Vertical":
                    return (GetKey(KeyCode.W) ? 1f : 0f) - (GetKey(KeyCode.S) ? 1f : 0f);
                case "Mouse X":
                    return mouseX;
                case "Mouse Y":
                    return mouseY;
                default:
                    throw new ArgumentException("Input Axis " + axisName + " is not set up");
            }
        }

        public static void Hold(KeyCode key)
        {
            if (held.Add(key))
            {
                pressed.Add(key);
            }
        }

        public static void Release(KeyCode key)
        {
            held.Remove(key);
        }

        public static void SetMouse(float x, float y)
        {
            mouseX = x;
            mouseY = y;
        }

        internal static void EndFrame()
        {
            pressed.Clear();
        }

        internal static void Reset()
        {
            held.Clear();
            pressed.Clear();
            mouseX = 0f;
            mouseY = 0f;
        }
    }

    public static class Time
    {
        internal static double now;

        public static float timeScale = 1f;

        public static float deltaTime { get; private set; }

        public static int frameCount { get; private set; }

        /// <summary>
        /// Fixed at 0.02 with no setter; 0.02 is also Unity's default, but there scripts can assign
        /// it.
        /// </summary>
        public static float fixedDeltaTime
        {
            get { return 0.02f; }
        }

        public static float time
        {
            get { return (float)now; }
        }

        internal static void Advance()
        {
            deltaTime = 0.02f * timeScale;
            now += deltaTime;
            frameCount++;
        }

        internal static void Reset()
        {
            now = 0;
            timeScale = 1f;
            deltaTime = 0f;
            frameCount = 0;
        }
    }

    // Kept in memory for the run.
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string key)
        {
            return values.TryGetValue(key, out object v) && v is int i ? i : 0;
        }

        public static void SetInt(string key, int value)
        {
            values[key] = value;
        }

        public static float GetFloat(string key)
        {
            return values.TryGetValue(key, out object v) && v is float f ? f : 0f;
        }

        public static void SetFloat(string key, float value)
        {
            values[key] = value;
        }

        public static void DeleteAll()
        {
            values.Clear();
        }
    }

    public static class Debug
    {
        // The last ray drawn, kept as the scene view would show it.
        private static Ray lastRay;

        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }

        public static void DrawRay(Vector3 start, Vector3 dir, Color color)
        {
            lastRay = new Ray(start, dir);
        }
    }

    public static class Gizmos
    {
        public static Color color = Color.white;
        private static Bounds lastSphere;

        public static void DrawSphere(Vector3 center, float radius)
        {
            lastSphere = new Bounds(center, Vector3.one * radius * 2f);
        }
    }
}
