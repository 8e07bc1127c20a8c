// Stand-in for Unity's platform services: Time, Input (set by the host), Camera (screen = world),
// Debug (standard output), Application, Screen, SystemInfo, PlayerPrefs (a file under
// Application.persistentDataPath) and ScreenCapture (a blank placeholder PNG).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        /// <summary>
        /// Always the fixed Engine.STEP, unlike Unity, where deltaTime is the measured length of
        /// the last frame.
        /// </summary>
        public static float deltaTime => Engine.STEP;
        /// <summary>
        /// Fixed to Engine.STEP as well, unlike Unity's fixedDeltaTime, which can be set.
        /// </summary>
        public static float fixedDeltaTime => Engine.STEP;
    }

    public enum KeyCode { None, Escape, Menu, UpArrow, DownArrow }

    /// <summary>The host sets the mouse and keys; Down and Up hold for the one frame they change in.</summary>
    public static class Input
    {
        static Vector3 sMouse;
        static bool sHeld, sWasHeld, sFrameHeld;
        static readonly HashSet<KeyCode> sKeys = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> sPrevKeys = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> sFrameKeys = new HashSet<KeyCode>();

        public static Vector3 mousePosition => sMouse;

        public static void SetMouse(Vector3 position, bool held)
        {
            sMouse = position;
            sHeld = held;
        }

        public static void SetKey(KeyCode key, bool held)
        {
            if (held) sKeys.Add(key);
            else sKeys.Remove(key);
        }

        internal static void Reset()
        {
            sMouse = Vector3.zero;
            sHeld = sWasHeld = sFrameHeld = false;
            sKeys.Clear();
            sPrevKeys.Clear();
            sFrameKeys.Clear();
        }

        internal static void BeginFrame()
        {
            sFrameHeld = sHeld;
            sFrameKeys.Clear();
            sFrameKeys.UnionWith(sKeys);
        }

        internal static void EndFrame()
        {
            sWasHeld = sFrameHeld;
            sPrevKeys.Clear();
            sPrevKeys.UnionWith(sFrameKeys);
        }

        /// <summary>
        /// Only button 0 is tracked, so any other button reads as not held here, unlike Unity,
        /// which reports the right and middle buttons too.
        /// </summary>
        public static bool GetMouseButton(int button) => button == 0 && sFrameHeld;
        public static bool GetMouseButtonUp(int button) => button == 0 && !sFrameHeld && sWasHeld;
        public static bool GetKey(KeyCode key) => sFrameKeys.Contains(key);
        public static bool GetKeyDown(KeyCode key) => sFrameKeys.Contains(key) && !sPrevKeys.Contains(key);
    }

    public class Camera : Behaviour
    {
        /// <summary>The first active camera tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.Objects())
                {
                    if (!go.CompareTag("MainCamera") || !go.activeInHierarchy) continue;
                    Camera cam = go.GetComponent<Camera>();
                    if (cam != null) return cam;
                }
                return null;
            }
        }

        /// <summary>
        /// Returns the point unchanged, unlike Unity, which projects screen pixels through the
        /// camera into world space.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position) => position;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);

        public static void LogError(object message)
        {
            Engine.errorCount++;
            Console.WriteLine("Error: " + message);
        }

        public static void LogException(Exception e)
        {
            Engine.errorCount++;
            Console.WriteLine("Exception: " + e.GetType().Name + ": " + e.Message);
            Console.Error.WriteLine(e);
        }

        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawLine(Vector3 start, Vector3 end) { }
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        static string sDataPath = Path.Combine(Environment.CurrentDirectory, "data");

        /// <summary>Where PlayerPrefs and captures go; the host and tests may point it elsewhere.</summary>
        public static string persistentDataPath
        {
            get { return sDataPath; }
            set
            {
                sDataPath = value;
                PlayerPrefs.Reload();
            }
        }

        /// <summary>The host and tests may set it.</summary>
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

        public static void Quit()
        {
            Console.WriteLine("Application.Quit");
            PlayerPrefs.Save();
            Engine.quit = true;
        }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Screen
    {
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public static class SystemInfo
    {
        /// <summary>
        /// One fixed string on every run, unlike Unity, which gives an identifier of the device.
        /// </summary>
        public static string deviceUniqueIdentifier => "stand-in-device";
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, string> sValues;

        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

        internal static void Reload() { sValues = null; }

        static Dictionary<string, string> Values
        {
            get
            {
                if (sValues != null) return sValues;
                sValues = new Dictionary<string, string>();
                if (File.Exists(FilePath))
                {
                    foreach (string line in File.ReadAllLines(FilePath))
                    {
                        int tab = line.IndexOf('\t');
                        if (tab > 0) sValues[line.Substring(0, tab)] = line.Substring(tab + 1).Replace("\\n", "\n");
                    }
                }
                return sValues;
            }
        }

        public static int GetInt(string key, int defaultValue = 0) =>
            Values.TryGetValue(key, out string v) && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i) ? i : defaultValue;

        public static string GetString(string key, string defaultValue = "") =>
            Values.TryGetValue(key, out string v) ? v : defaultValue;

        public static void SetInt(string key, int value) { Values[key] = value.ToString(CultureInfo.InvariantCulture); }
        public static void SetString(string key, string value) { Values[key] = value ?? string.Empty; }

        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, string> pair in Values) lines.Add(pair.Key + "\t" + pair.Value.Replace("\n", "\\n"));
            File.WriteAllLines(FilePath, lines);
        }
    }

    public static class ScreenCapture
    {
        /// <summary>A 1x1 PNG, the picture of a screen that is not drawn.</summary>
        static readonly byte[] BLANK_PNG = Convert.FromBase64String(
            "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg==");

        /// <summary>A bare file name goes under Application.persistentDataPath, as on a phone.</summary>
        public static void CaptureScreenshot(string filename)
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            // The file exists as soon as this returns, while Unity writes the capture at the end
            // of the frame.
            File.WriteAllBytes(Path.Combine(Application.persistentDataPath, filename), BLANK_PNG);
        }
    }

    /// <summary>Stand-in for the Android device's Java bridge: each call is printed as class.method(arguments).</summary>
    public class AndroidJavaObject : IDisposable
    {
        protected readonly string mClass;

        public AndroidJavaObject(string className, params object[] args)
        {
            mClass = className;
            if (!(this is AndroidJavaClass)) Print("new " + className, args);
        }

        static void Print(string call, object[] args)
        {
            List<string> parts = new List<string>();
            foreach (object a in args ?? new object[0]) parts.Add(a is AndroidJavaObject o ? o.mClass : Convert.ToString(a, CultureInfo.InvariantCulture));
            Console.WriteLine("android: " + call + "(" + string.Join(", ", parts) + ")");
        }

        public void Call(string methodName, params object[] args) => Print(mClass + "." + methodName, args);

        public T Call<T>(string methodName, params object[] args)
        {
            Print(mClass + "." + methodName, args);
            return Answer<T>();
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            Print(mClass + "." + methodName, args);
            return Answer<T>();
        }

        /// <summary>A string field answers its own name; an object field answers an object of that name.</summary>
        public T GetStatic<T>(string fieldName)
        {
            if (typeof(T) == typeof(string)) return (T)(object)fieldName;
            if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaClass(mClass + "." + fieldName);
            return default(T);
        }

        /// <summary>
        /// Any call that returns a Java object answers this same object, and other types answer
        /// their default (false, 0 or null), where Unity returns the Java method's real result.
        /// </summary>
        T Answer<T>() => typeof(T) == typeof(AndroidJavaObject) ? (T)(object)this : default(T);

        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
