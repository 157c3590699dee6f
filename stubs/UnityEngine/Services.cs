// Stand-in for Unity's services to scripts: Debug, Application, PlayerPrefs (a file in
// persistentDataPath), Input (touches that the host sets), Screen and SceneManager.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public enum LogType { Error, Log, Exception }

    public static class Debug
    {
        public static void Log(object message) { Write(LogType.Log, message?.ToString() ?? "Null", ""); }
        public static void LogError(object message) { Write(LogType.Error, message?.ToString() ?? "Null", ""); }
        public static void LogException(Exception e)
        {
            Write(LogType.Exception, e.GetType().Name + ": " + e.Message, (e.StackTrace ?? "").Split('\n')[0].Trim());
        }

        static void Write(LogType type, string text, string stack)
        {
            Console.WriteLine(type == LogType.Log ? text : type + ": " + text + (stack == "" ? "" : " " + stack));
            Application.Raise(text, stack, type);
        }
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        public static bool quitRequested;
        internal static void Raise(string text, string stack, LogType type) { logMessageReceived?.Invoke(text, stack, type); }

        public static string persistentDataPath
        {
            get
            {
                return Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH") is string p && p != ""
                    ? p : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".game-saves");
            }
        }

        /// <summary>
        /// Only logs the address, unlike Unity, which opens it with the system's handler.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
        /// <summary>
        /// Only sets quitRequested, unlike a built Unity player, which shuts down.
        /// </summary>
        public static void Quit() { quitRequested = true; }
        public static void LoadLevel(string name) { Engine.RequestScene(name); }
    }

    public static class PlayerPrefs
    {
        class Data { public Dictionary<string, int> ints { get; set; } = new(); public Dictionary<string, string> strings { get; set; } = new(); }
        static Data data;
        static string loadedFrom;
        static string File { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        static Data Current
        {
            get
            {
                if (loadedFrom != File)
                {
                    loadedFrom = File;
                    data = System.IO.File.Exists(File) ? JsonSerializer.Deserialize<Data>(System.IO.File.ReadAllText(File)) : new Data();
                }
                return data;
            }
        }

        public static int GetInt(string key, int defaultValue = 0) { return Current.ints.TryGetValue(key, out var v) ? v : defaultValue; }
        public static void SetInt(string key, int value) { Current.ints[key] = value; }
        public static string GetString(string key, string defaultValue = "") { return Current.strings.TryGetValue(key, out var v) ? v : defaultValue; }
        public static void SetString(string key, string value) { Current.strings[key] = value; }
        public static void DeleteAll() { Current.ints.Clear(); data.strings.Clear(); }
        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            System.IO.File.WriteAllText(File, JsonSerializer.Serialize(Current));
        }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
    }

    /// <summary>One touch at most, set by the host; as on a phone, it also moves the mouse position and its
    /// Began frame counts as a mouse-button-down.</summary>
    public static class Input
    {
        static Touch? touch;
        public static int touchCount { get { return touch.HasValue ? 1 : 0; } }
        public static Vector3 mousePosition { get; private set; }
        public static Touch GetTouch(int index)
        {
            if (index >= touchCount) throw new ArgumentException("Index out of bounds.");
            return touch.Value;
        }
        public static bool GetMouseButtonDown(int button) { return button == 0 && touch?.phase == TouchPhase.Began; }

        public static void Press(Vector2 position) { touch = new Touch { phase = TouchPhase.Began, position = position }; mousePosition = position; }
        public static void Release() { touch = null; }
        internal static void EndFrame() { if (touch.HasValue) touch = new Touch { phase = TouchPhase.Stationary, position = touch.Value.position }; }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1920 by 1080, unlike Unity, which reports the size of the current window.
        /// </summary>
        public static int width { get { return 1920; } }
        public static int height { get { return 1080; } }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) { Engine.RequestScene(sceneName); }
    }
}
