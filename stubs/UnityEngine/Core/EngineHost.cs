// The host's side of the engine stand-in (no engine counterpart): reset, run frames, press keys and mouse buttons, add assets, name the PlayerPrefs file, and read what the scripts asked of the platform.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class EngineHost
    {
        public static float FrameTime = 0.02f;
        private static string dataPath;

        public static event Action Resetting;

        // Exceptions thrown by scripts (lifecycle, messages, Invoke, coroutines): logged and kept here.
        public static List<Exception> Errors { get; } = new List<Exception>();

        public static string HttpProxy { get; set; }

        public static bool QuitRequested { get; internal set; }

        public static List<string> OpenedUrls { get; } = new List<string>();

        public static List<(Texture src, Texture dst, Material mat)> Blits { get; } = new List<(Texture src, Texture dst, Material mat)>();

        public static string DataPath
        {
            get => dataPath ?? AppContext.BaseDirectory.TrimEnd('/', '\\');
            set => dataPath = value;
        }

        public static string PlayerPrefsFile
        {
            get => PlayerPrefs.file;
            set => PlayerPrefs.Load(value);
        }

        public static void Reset()
        {
            EngineCore.Reset();
            QuitRequested = false;
            HttpProxy = null;
            dataPath = null;
            OpenedUrls.Clear();
            Blits.Clear();
            Errors.Clear();
            Resetting?.Invoke();
        }

        public static void Frame() => EngineCore.Frame();

        public static void Frames(int n)
        {
            for (int i = 0; i < n; i++)
            {
                EngineCore.Frame();
            }
        }

        public static void Run(float seconds) => Frames((int)Math.Ceiling(seconds / FrameTime - 1e-4));

        public static void PressKey(KeyCode key) => Input.pendingKeys.Add(key);

        public static void MouseDown(int button, Vector3 screenPosition) => Input.pendingMouse.Add(new KeyValuePair<int, Vector3>(button + 1, screenPosition));

        public static void MouseUp(int button, Vector3 screenPosition) => Input.pendingMouse.Add(new KeyValuePair<int, Vector3>(-(button + 1), screenPosition));

        // A GameObject becomes a prefab asset: out of the scene, active, no lifecycle calls.
        public static void AddResource(string path, Object asset)
        {
            Resources.assets[path] = asset;
            if (asset is GameObject g)
            {
                EngineCore.AddAsset(g);
            }
        }
    }
}
