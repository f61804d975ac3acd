// Stand-in for the engine's global services (UnityEngine.Time, Input, KeyCode, Application, Debug, LayerMask): plain values the frame loop and EngineHost drive.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        internal static double timeD, unscaledD;

        public static float time => (float)timeD;

        public static float deltaTime { get; internal set; } = 0.02f;

        public static float unscaledDeltaTime { get; internal set; } = 0.02f;

        public static float timeScale { get; set; } = 1f;

        public static int frameCount { get; internal set; }

        internal static void Reset()
        {
            timeD = unscaledD = 0;
            frameCount = 0;
            timeScale = 1f;
            deltaTime = unscaledDeltaTime = EngineHost.FrameTime;
        }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, LeftShift = 304, LeftControl = 306
    }

    public static class Input
    {
        private static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        internal static readonly List<KeyCode> pendingKeys = new List<KeyCode>();
        // A press is kept as button + 1, a release as -(button + 1).
        internal static readonly List<KeyValuePair<int, Vector3>> pendingMouse = new List<KeyValuePair<int, Vector3>>();
        private static readonly bool[] mDown = new bool[3], mUp = new bool[3];

        /// <summary>
        /// Unity tracks the pointer each frame; this stub moves it only when BeginFrame applies a
        /// queued button press or release.
        /// </summary>
        public static Vector3 mousePosition { get; private set; }

        public static bool GetKeyDown(KeyCode key) => down.Contains(key);

        public static bool GetMouseButtonDown(int button) => button >= 0 && button < 3 && mDown[button];

        public static bool GetMouseButtonUp(int button) => button >= 0 && button < 3 && mUp[button];

        // A pressed key is down for one frame.
        internal static void BeginFrame()
        {
            down.UnionWith(pendingKeys);
            pendingKeys.Clear();
            foreach (KeyValuePair<int, Vector3> e in pendingMouse)
            {
                int b = Math.Abs(e.Key) - 1;
                if (b >= 0 && b < 3)
                {
                    mDown[b] |= e.Key > 0;
                    mUp[b] |= e.Key < 0;
                    mousePosition = e.Value;
                }
            }
            pendingMouse.Clear();
        }

        internal static void EndFrame()
        {
            down.Clear();
            Array.Clear(mDown, 0, 3);
            Array.Clear(mUp, 0, 3);
        }

        internal static void Clear()
        {
            EndFrame();
            pendingKeys.Clear();
            pendingMouse.Clear();
            mousePosition = Vector3.zero;
        }
    }

    public enum LogType
    {
        Error = 0,
        Assert = 1,
        Warning = 2,
        Log = 3,
        Exception = 4
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        /// <summary>
        /// Fixed true; Unity gives false for editor code outside play mode.
        /// </summary>
        public static bool isPlaying => true;

        public static string dataPath => EngineHost.DataPath;

        /// <summary>
        /// Only flags the host, where Unity's player would exit; OpenURL below likewise only
        /// records the link.
        /// </summary>
        public static void Quit() => EngineHost.QuitRequested = true;

        public static void OpenURL(string url) => EngineHost.OpenedUrls.Add(url);

        internal static void RaiseLog(string condition, LogType type) => logMessageReceived?.Invoke(condition, "", type);
    }

    public static class Debug
    {
        public static void Log(object message) => Write(LogType.Log, message);

        /// <summary>
        /// The context is ignored; Unity links the console entry to that object.
        /// </summary>
        public static void Log(object message, Object context) => Write(LogType.Log, message);

        public static void LogWarning(object message) => Write(LogType.Warning, message);

        public static void LogWarning(object message, Object context) => Write(LogType.Warning, message);

        public static void LogError(object message) => Write(LogType.Error, message);

        public static void LogError(object message, Object context) => Write(LogType.Error, message);

        private static void Write(LogType type, object message)
        {
            string text = message == null ? "Null" : message.ToString();
            Console.WriteLine(type == LogType.Log ? text : type + ": " + text);
            Application.RaiseLog(text, type);
        }
    }

    public struct LayerMask
    {
        private static readonly string[] names = new string[32];
        private int m_Mask;

        static LayerMask()
        {
            ResetNames();
        }

        public int value
        {
            get => m_Mask;
            set => m_Mask = value;
        }

        public static implicit operator int(LayerMask mask) => mask.m_Mask;

        public static implicit operator LayerMask(int intVal) => new LayerMask { m_Mask = intVal };

        // A name not met before gets the next free user layer (8 and up) until EngineHost.Reset.
        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName))
            {
                return -1;
            }
            int i = Array.IndexOf(names, layerName);
            // Unity returns -1 for any name not set up as a layer; here -1 comes only for an empty
            // name or when slots 8 to 31 are full.
            if (i < 0 && (i = Array.IndexOf(names, null, 8)) >= 0)
            {
                names[i] = layerName;
            }
            return i;
        }

        internal static void ResetNames()
        {
            Array.Clear(names, 0, 32);
            names[0] = "Default";
            names[1] = "TransparentFX";
            names[2] = "Ignore Raycast";
            names[4] = "Water";
            names[5] = "UI";
        }
    }
}
