// Stand-in for Unity's static services: Time, Input, Application, Screen, Debug, Cursor, SystemInfo and Gizmos (no-ops).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Time
    {
        internal static double now;
        internal static int frameCount;

        public static float time => (float)now;
        public static float deltaTime { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
    }

    public enum KeyCode
    {
        Space = 32,
        A = 97,
        D = 100,
        E = 101,
        F = 102,
        Q = 113,
        R = 114,
        RightArrow = 275,
        LeftArrow = 276
    }

    /// <summary>
    /// Keys and mouse buttons as the host set them; the Down/Up queries hold only for the frame after the change.
    /// </summary>
    public class Input
    {
        internal static readonly HashSet<string> held = new HashSet<string>();
        internal static readonly HashSet<string> pressed = new HashSet<string>();
        internal static readonly HashSet<string> released = new HashSet<string>();

        internal static void Set(string key, bool down)
        {
            if (down && held.Add(key))
            {
                pressed.Add(key);
            }
            else if (!down && held.Remove(key))
            {
                released.Add(key);
            }
        }

        public static Vector3 mousePosition => EngineHost.MousePosition;
        public static bool GetKeyDown(KeyCode key) => pressed.Contains(key.ToString());
        public static bool GetKeyUp(KeyCode key) => released.Contains(key.ToString());
        public static bool GetMouseButton(int button) => held.Contains("mouse" + button);
        public static bool GetMouseButtonDown(int button) => pressed.Contains("mouse" + button);

        /// <summary>
        /// Horizontal jumps straight to -1, 0 or 1 from the held keys, like Unity's GetAxisRaw and
        /// without GetAxis smoothing. Any other axis name gives 0 here, where Unity defines axes
        /// such as Vertical and throws for axis names that are not set up.
        /// </summary>
        public static float GetAxis(string axisName)
        {
            if (axisName != "Horizontal")
            {
                return 0f;
            }
            bool right = held.Contains("D") || held.Contains("RightArrow"), left = held.Contains("A") || held.Contains("LeftArrow");
            return (right ? 1f : 0f) - (left ? 1f : 0f);
        }
    }

    public enum RuntimePlatform
    {
        WindowsPlayer = 2,
        IPhonePlayer = 8,
        Android = 11
    }

    public class Application
    {
        public static int targetFrameRate { get; set; } = -1;
        /// <summary>
        /// This is always WindowsPlayer, whereas Unity reports the platform it is actually running
        /// on.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.WindowsPlayer;

        /// <summary>
        /// The URL is only printed to the log and nothing is opened.
        /// </summary>
        public static void OpenURL(string url) => EngineHost.Print("OpenURL: " + url);
    }

    public class Screen
    {
        public static int width => EngineHost.ScreenWidth;
        public static int height => EngineHost.ScreenHeight;
    }

    public class SystemInfo
    {
        public static string deviceUniqueIdentifier => EngineHost.DeviceId;
    }

    public class Debug
    {
        public static void Log(object message) => EngineHost.Print(message?.ToString() ?? "Null");

        public static void LogError(object message) => EngineHost.Print("Error: " + (message?.ToString() ?? "Null"));
    }

    public enum CursorMode
    {
        Auto,
        ForceSoftware
    }

    public class Cursor
    {
        /// <summary>The texture of the last SetCursor call.</summary>
        public static Texture2D CurrentTexture { get; private set; }
        public static bool visible { get; set; } = true;

        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) => CurrentTexture = texture;

        internal static void Reset()
        {
            CurrentTexture = null;
            visible = true;
        }
    }

    public class Gizmos
    {
        public static Color color { get; set; }

        public static void DrawCube(Vector3 center, Vector3 size)
        {
        }

        public static void DrawLine(Vector3 from, Vector3 to)
        {
        }

        public static void DrawWireSphere(Vector3 center, float radius)
        {
        }
    }
}
