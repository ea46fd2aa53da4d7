// Stand-in for the Unity engine: scenes, Resources, PlayerPrefs, Input, Camera, Screen, Application, Debug, Random, curves.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single }

    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        static Scene s_Active;
        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        public static Scene GetActiveScene() => s_Active;
        public static void LoadScene(string sceneName) => Engine.LoadScene(sceneName);
        internal static void SetActive(string name)
        {
            s_Active = new Scene { name = name };
            if (sceneLoaded == null) return;
            foreach (Action<Scene, LoadSceneMode> h in sceneLoaded.GetInvocationList())
                try { h(s_Active, LoadSceneMode.Single); } catch (Exception e) { Engine.Report(e, "sceneLoaded"); }
        }
        internal static void Reset() { s_Active = default(Scene); sceneLoaded = null; }
    }
}

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly string m_Text;
        public TextAsset() : this("") { }
        public TextAsset(string text) { m_Text = text; }
        public string text => m_Text;
        public override string ToString() => m_Text;
    }

    public class ScriptableObject : Object { }

    public static class Resources
    {
        static readonly Dictionary<string, Object> s_Assets = new Dictionary<string, Object>();
        public static string root = Path.Combine(AppContext.BaseDirectory, "Resources");
        public static void Register(string path, Object asset) { s_Assets[path] = asset; }
        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (s_Assets.TryGetValue(path, out var a) && !Object.Dead(a) && systemTypeInstance.IsInstanceOfType(a)) return a;
            if (!systemTypeInstance.IsAssignableFrom(typeof(TextAsset))) return null;
            // Unregistered paths fall back to a .txt file under root on disk, rather than to
            // assets built into the player as in Unity.
            var file = Path.Combine(root, path + ".txt");
            if (!File.Exists(file)) return null;
            return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
        }
        // The registered assets of type T in the folder at path (all of them for "").
        public static T[] LoadAll<T>(string path) where T : Object =>
            s_Assets.Where(kv => (path == "" || kv.Key == path || kv.Key.StartsWith(path + "/")) && kv.Value is T && !Object.Dead(kv.Value)).Select(kv => (T)kv.Value).ToArray();
        /// <summary>
        /// Nothing is unloaded and nothing is returned, unlike Unity, which returns an
        /// AsyncOperation and frees unreferenced assets.
        /// </summary>
        public static void UnloadUnusedAssets() { }
        internal static void Reset() => s_Assets.Clear();
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, object> s_Values = new Dictionary<string, object>();
        static string s_Path;
        static bool s_Dirty;
        public static string path
        {
            get { return s_Path; }
            set
            {
                Save();
                s_Path = value;
                s_Values = new Dictionary<string, object>();
                if (value == null || !File.Exists(value)) return;
                foreach (var kv in JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(value)))
                    s_Values[kv.Key] = kv.Value[0] == "i" ? int.Parse(kv.Value[1], CultureInfo.InvariantCulture)
                        : kv.Value[0] == "f" ? (object)float.Parse(kv.Value[1], CultureInfo.InvariantCulture) : kv.Value[1];
            }
        }
        static T Get<T>(string key, T def) => s_Values.TryGetValue(key, out var v) && v is T t ? t : def;
        static void Set(string key, object v) { s_Values[key] = v; s_Dirty = true; }
        public static int GetInt(string key) => Get(key, 0);
        public static int GetInt(string key, int defaultValue) => Get(key, defaultValue);
        public static void SetInt(string key, int value) => Set(key, value);
        public static string GetString(string key) => Get(key, "");
        public static string GetString(string key, string defaultValue) => Get(key, defaultValue);
        public static void SetString(string key, string value) => Set(key, value ?? "");
        public static bool HasKey(string key) => s_Values.ContainsKey(key);
        public static void DeleteAll() { s_Values.Clear(); s_Dirty = true; }
        /// <summary>
        /// Only ints, floats and strings are stored, each as a kind tag plus its text in a JSON
        /// file, and nothing is written until path is set.
        /// </summary>
        public static void Save()
        {
            if (!s_Dirty || s_Path == null) return;
            File.WriteAllText(s_Path, JsonSerializer.Serialize(s_Values.ToDictionary(kv => kv.Key, kv =>
                kv.Value is int i ? new[] { "i", i.ToString(CultureInfo.InvariantCulture) }
                : kv.Value is float f ? new[] { "f", f.ToString("R", CultureInfo.InvariantCulture) } : new[] { "s", (string)kv.Value })));
            s_Dirty = false;
        }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum KeyCode { Escape = 27 }

    public static class Input
    {
        static Touch[] s_Touches = new Touch[0];
        static Vector3 s_Mouse;
        static HashSet<KeyCode> s_Pending = new HashSet<KeyCode>(), s_Keys = new HashSet<KeyCode>();

        public static void SetTouches(params Touch[] touches) { s_Touches = touches ?? new Touch[0]; }
        public static void SetMouse(Vector3 position) { s_Mouse = position; }
        /// <summary>
        /// A key pressed here counts as held for exactly one frame after the next BeginFrame,
        /// unlike Unity, where GetKey stays true for as long as the key is physically held.
        /// </summary>
        public static void PressKey(KeyCode key) { s_Pending.Add(key); }
        internal static void BeginFrame()
        {
            s_Keys = s_Pending; s_Pending = new HashSet<KeyCode>();
        }
        internal static void Reset()
        {
            s_Touches = new Touch[0]; s_Mouse = Vector3.zero;
            s_Pending.Clear(); s_Keys.Clear();
        }

        public static int touchCount => s_Touches.Length;
        public static Touch GetTouch(int index) => s_Touches[index];
        public static Vector3 mousePosition => s_Mouse;
        public static bool GetKey(KeyCode key) => s_Keys.Contains(key);
        /// <summary>
        /// Every axis reads 0 in this stub, unlike Unity, which returns the axis value and throws
        /// ArgumentException for an axis name that is not set up.
        /// </summary>
        public static float GetAxis(string axisName) => 0f;
    }

    public static class Screen
    {
        public static int width { get; set; } = 480;
        public static int height { get; set; } = 800;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Application
    {
        public static readonly List<string> openedURLs = new List<string>();
        public static bool quitCalled;
        public static string identifier { get; set; } = "com.example.bubblegame";
        public static string productName { get; set; } = "BubbleGame";
        public static string dataPath { get; set; } = AppContext.BaseDirectory.TrimEnd('/', '\\');
        public static bool isMobilePlatform { get; set; }
        /// <summary>
        /// The URL is only recorded in openedURLs, not opened.
        /// </summary>
        public static void OpenURL(string url) => openedURLs.Add(url);
        public static void Quit() { quitCalled = true; PlayerPrefs.Save(); }
    }

    public static class Debug
    {
        static void Write(string kind, object m) { Console.Error.WriteLine(kind + m); }
        public static void Log(object message) => Write("", message);
        public static void LogWarning(object message) => Write("Warning: ", message);
        public static void LogError(object message) => Write("Error: ", message);
        /// <summary>
        /// Nothing happens here, unlike Unity, where Break pauses the editor.
        /// </summary>
        public static void Break() { }
        public static void DrawLine(Vector3 start, Vector3 end) { }
    }

    public static class Random
    {
        static System.Random s_Rng = new System.Random();
        public static void InitState(int seed) { s_Rng = new System.Random(seed); }
        public static int Range(int min, int max) => max <= min ? min : s_Rng.Next(min, max);
        public static float Range(float min, float max) => min + (max - min) * (float)(s_Rng.Next(0, (1 << 24) + 1) / (double)(1 << 24));
    }

    [Serializable]
    public struct Keyframe
    {
        public float time, value;
        public Keyframe(float time, float value) { this.time = time; this.value = value; }
    }

    [Serializable]
    public class AnimationCurve
    {
        public Keyframe[] keys;
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys ?? new Keyframe[0]; }
        public static AnimationCurve Linear(float t0, float v0, float t1, float v1) => new AnimationCurve(new Keyframe(t0, v0), new Keyframe(t1, v1));
        /// <summary>
        /// Neighbouring keys are joined by straight lines here, unlike Unity, which interpolates
        /// along Hermite curves set by each key's tangents, so values between keys differ unless
        /// the curve is linear.
        /// </summary>
        public float Evaluate(float t)
        {
            if (keys.Length == 0) return 0;
            var k = keys.OrderBy(x => x.time).ToArray();
            if (t <= k[0].time) return k[0].value;
            for (int i = 1; i < k.Length; i++)
                if (t <= k[i].time) return Mathf.LerpUnclamped(k[i - 1].value, k[i].value, (t - k[i - 1].time) / (k[i].time - k[i - 1].time));
            return k[k.Length - 1].value;
        }
    }
}
