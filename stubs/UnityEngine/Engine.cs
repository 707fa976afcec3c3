// Stand-in for the Unity engine: time, input, screen, saved preferences, the application, the
// platform services and the small types the scripts yield or tag with.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>
        /// Plain fields that the host sets; nothing here scales deltaTime by timeScale, which Unity
        /// does itself.
        /// </summary>
        public static float deltaTime, time, timeScale = 1f;
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    public enum LocationServiceStatus { Stopped, Initializing, Running, Failed }

    public struct LocationInfo
    {
        public float latitude, longitude;
    }

    /// <summary>The GPS device: enabled only when the host gives it a position.</summary>
    public class LocationService
    {
        internal bool hasPosition;
        internal LocationInfo position;

        public bool isEnabledByUser { get { return hasPosition; } }
        public LocationServiceStatus status { get; private set; }
        public LocationInfo lastData { get { return position; } }

        /// <summary>
        /// Status goes straight to Running or Failed here, while in Unity it passes through
        /// Initializing first.
        /// </summary>
        public void Start(float desiredAccuracyInMeters) { status = hasPosition ? LocationServiceStatus.Running : LocationServiceStatus.Failed; }
        public void Stop() { status = LocationServiceStatus.Stopped; }

        /// <summary>The host's call: the device's position.</summary>
        public void SetPosition(float latitude, float longitude)
        {
            hasPosition = true;
            position = new LocationInfo { latitude = latitude, longitude = longitude };
        }
    }

    public static class Input
    {
        internal static List<float> touchQueue = new List<float>();
        internal static Collider pointerCollider;
        static Touch[] current = new Touch[0];
        static bool mouseDown;

        public static LocationService location { get; private set; }
        public static int touchCount { get { return current.Length; } }
        public static Touch[] touches { get { return (Touch[])current.Clone(); } }
        public static Touch GetTouch(int index) { return current[index]; }
        /// <summary>
        /// Always the screen centre here; Unity reports where the pointer really is.
        /// </summary>
        public static Vector3 mousePosition { get { return new Vector3(Screen.width / 2, Screen.height / 2, 0); } }
        public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }

        internal static void Reset()
        {
            touchQueue.Clear();
            current = new Touch[0];
            mouseDown = false;
            pointerCollider = null;
            location = new LocationService();
        }

        // A queued touch begins in this frame, one a frame.
        internal static void BeginFrame(bool click)
        {
            mouseDown = click;
            current = new Touch[0];
            if (touchQueue.Count == 0) return;
            current = new Touch[] { new Touch { position = new Vector2(touchQueue[0], Screen.height / 2), phase = TouchPhase.Began } };
            touchQueue.RemoveAt(0);
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed sizes, not the device's real screen.
        /// </summary>
        public static int width { get { return 640; } }
        public static int height { get { return 1136; } }
    }

    /// <summary>Kept in memory for the run.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue) { object v; return values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static float GetFloat(string key, float defaultValue) { object v; return values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue; }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static void SetFloat(string key, float value) { values[key] = value; }
        public static void Save() { }
        public static void DeleteAll() { values.Clear(); }
    }

    public static class Application
    {
        public static string loadedLevelName { get; internal set; }

        public static string persistentDataPath
        {
            get { return System.IO.Path.Combine(System.IO.Path.GetTempPath(), "persistent-data"); }
        }

        public static void LoadLevel(string name) { Player.pendingLevel = name; }
        public static void OpenURL(string url) { System.Console.WriteLine("url " + url); }

        public static void Quit()
        {
            System.Console.WriteLine("quit");
            Player.quit = true;
        }

        // Nothing is rendered here: the file is a placeholder.
        public static void CaptureScreenshot(string filename, int superSize)
        {
            System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(filename));
            System.IO.File.WriteAllBytes(filename, new byte[0]);
            System.Console.WriteLine("screenshot " + filename + " x" + superSize);
        }
    }

    public static class Debug
    {
        public static void Log(object message) { System.Console.WriteLine("log " + message); }

        public static void LogException(System.Exception e)
        {
            Player.errors++;
            System.Console.WriteLine("exception " + e);
        }
    }

    /// <summary>No platform's game service is signed in here: each call only prints.</summary>
    public static class Social
    {
        public static void ShowLeaderboardUI() { System.Console.WriteLine("social leaderboard"); }
        public static void ShowAchievementsUI() { System.Console.WriteLine("social achievements"); }

        public static void ReportProgress(string achievementID, double progress, System.Action<bool> callback)
        {
            System.Console.WriteLine("social achievement " + achievementID + " " + progress + "%");
            // The callback gets false on every call, so the game sees each report as failed.
            callback(false);
        }
    }

    /// <summary>The real machine's figures.</summary>
    public static class SystemInfo
    {
        public static int processorCount { get { return System.Environment.ProcessorCount; } }
        public static int systemMemorySize { get { return (int)(System.GC.GetGCMemoryInfo().TotalAvailableMemoryBytes >> 20); } }
    }

    public class Shader
    {
        static int lod;

        public static int globalMaximumLOD
        {
            get { return lod; }
            set
            {
                lod = value;
                System.Console.WriteLine("shader LOD " + value);
            }
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class HideInInspector : System.Attribute { }

    public class RequireComponent : System.Attribute
    {
        internal System.Type type;
        public RequireComponent(System.Type type) { this.type = type; }
    }
}
