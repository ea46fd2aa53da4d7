// Stand-in for the Unity engine: scenes, Resources, PlayerPrefs, Input, Camera, Screen, Application, Debug, Random, curves.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;
using UnityEngine.SceneManagement;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
        public bool IsValid() => name != null;
    }

    public static class SceneManager
    {
        public static string[] sceneNames = new string[0];
        static Scene s_Active;
        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        public static Scene GetActiveScene() => s_Active;
        public static void LoadScene(string sceneName) => Engine.LoadScene(sceneName);
        public static void LoadScene(int sceneBuildIndex) => Engine.LoadScene(sceneNames[sceneBuildIndex]);
        internal static void SetActive(string name)
        {
            s_Active = new Scene { name = name, buildIndex = Array.IndexOf(sceneNames, name) };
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
        public byte[] bytes => Encoding.UTF8.GetBytes(m_Text);
        public override string ToString() => m_Text;
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
        public static ScriptableObject CreateInstance(Type t) => (ScriptableObject)Activator.CreateInstance(t, true);
    }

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
            var file = Path.Combine(root, path + ".txt");
            if (!File.Exists(file)) return null;
            return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
        }
        public static T[] LoadAll<T>(string path) where T : Object
        {
            var p = path.TrimEnd('/') + "/";
            return s_Assets.Where(kv => (path.Length == 0 || kv.Key.StartsWith(p)) && kv.Value is T).Select(kv => (T)kv.Value).ToArray();
        }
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
        public static float GetFloat(string key) => Get(key, 0f);
        public static float GetFloat(string key, float defaultValue) => Get(key, defaultValue);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static string GetString(string key) => Get(key, "");
        public static string GetString(string key, string defaultValue) => Get(key, defaultValue);
        public static void SetString(string key, string value) => Set(key, value ?? "");
        public static bool HasKey(string key) => s_Values.ContainsKey(key);
        public static void DeleteKey(string key) { if (s_Values.Remove(key)) s_Dirty = true; }
        public static void DeleteAll() { s_Values.Clear(); s_Dirty = true; }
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
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
        public int tapCount { get; set; }
        public float deltaTime { get; set; }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow, Menu = 319, Mouse0 = 323, Mouse1, Mouse2
    }

    public static class Input
    {
        static Touch[] s_Touches = new Touch[0];
        static Vector3 s_Mouse;
        static bool s_Held, s_PendDown, s_PendUp, s_Down, s_Up;
        static HashSet<KeyCode> s_Pending = new HashSet<KeyCode>(), s_Keys = new HashSet<KeyCode>(), s_KeysUp = new HashSet<KeyCode>();

        public static void SetTouches(params Touch[] touches) { s_Touches = touches ?? new Touch[0]; }
        public static void SetMouse(Vector3 position, bool held)
        {
            s_Mouse = position;
            if (held && !s_Held) s_PendDown = true;
            if (!held && s_Held) s_PendUp = true;
            s_Held = held;
        }
        public static void PressKey(KeyCode key) { s_Pending.Add(key); }
        internal static void BeginFrame()
        {
            s_Down = s_PendDown; s_Up = s_PendUp; s_PendDown = s_PendUp = false;
            s_KeysUp = s_Keys; s_Keys = s_Pending; s_Pending = new HashSet<KeyCode>();
        }
        internal static void Reset()
        {
            s_Touches = new Touch[0]; s_Mouse = Vector3.zero; s_Held = s_PendDown = s_PendUp = s_Down = s_Up = false;
            s_Pending.Clear(); s_Keys.Clear(); s_KeysUp.Clear();
        }

        public static bool multiTouchEnabled { get; set; } = true;
        public static int touchCount => s_Touches.Length;
        public static Touch GetTouch(int index) => s_Touches[index];
        public static Touch[] touches => (Touch[])s_Touches.Clone();
        public static Vector3 mousePosition => s_Mouse;
        public static bool GetMouseButton(int button) => button == 0 && (s_Held || s_Down);
        public static bool GetMouseButtonDown(int button) => button == 0 && s_Down;
        public static bool GetMouseButtonUp(int button) => button == 0 && s_Up;
        public static bool GetKey(KeyCode key) => s_Keys.Contains(key);
        public static bool GetKeyDown(KeyCode key) => s_Keys.Contains(key);
        public static bool GetKeyUp(KeyCode key) => s_KeysUp.Contains(key) && !s_Keys.Contains(key);
        public static bool anyKey => s_Keys.Count > 0 || GetMouseButton(0);
        public static bool anyKeyDown => s_Keys.Count > 0 || s_Down;
        public static float GetAxis(string axisName) => 0f;
    }

    public static class Screen
    {
        public static int width { get; set; } = 480;
        public static int height { get; set; } = 800;
        public static float dpi { get; set; } = 160f;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public enum RuntimePlatform { OSXEditor = 0, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

    public static class Application
    {
        public static readonly List<string> openedURLs = new List<string>();
        public static bool quitCalled;
        public static string identifier { get; set; } = "com.example.bubblegame";
        public static string productName { get; set; } = "BubbleGame";
        public static string version { get; set; } = "1.0";
        public static string dataPath { get; set; } = AppContext.BaseDirectory.TrimEnd('/', '\\');
        public static string persistentDataPath { get; set; } = Path.Combine(Path.GetTempPath(), "BubbleGame");
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;
        public static bool isMobilePlatform { get; set; }
        public static bool isEditor => false;
        public static bool isPlaying => true;
        public static int targetFrameRate { get; set; } = -1;
        public static void OpenURL(string url) => openedURLs.Add(url);
        public static void Quit() { quitCalled = true; PlayerPrefs.Save(); }
    }

    public static class Debug
    {
        public static bool enabled;
        static void Write(string kind, object m) { Console.Error.WriteLine(kind + m); }
        public static void Log(object message) { if (enabled) Write("", message); }
        public static void Log(object message, Object context) => Log(message);
        public static void LogFormat(string format, params object[] args) => Log(string.Format(format, args));
        public static void LogWarning(object message) { if (enabled) Write("Warning: ", message); }
        public static void LogWarning(object message, Object context) => LogWarning(message);
        public static void LogWarningFormat(string format, params object[] args) => LogWarning(string.Format(format, args));
        public static void LogError(object message) => Write("Error: ", message);
        public static void LogError(object message, Object context) => LogError(message);
        public static void LogErrorFormat(string format, params object[] args) => LogError(string.Format(format, args));
        public static void LogException(Exception e) => Engine.Report(e, "LogException");
        public static void Break() { }
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration = 0f) { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
    }

    public static class Random
    {
        static System.Random s_Rng = new System.Random();
        public static void InitState(int seed) { s_Rng = new System.Random(seed); }
        public static int Range(int min, int max) => max <= min ? min : s_Rng.Next(min, max);
        public static float Range(float min, float max) => min + (max - min) * (float)(s_Rng.Next(0, (1 << 24) + 1) / (double)(1 << 24));
        public static float value => Range(0f, 1f);
        public static Vector2 insideUnitCircle
        {
            get { double a = s_Rng.NextDouble() * 2 * Math.PI, r = Math.Sqrt(s_Rng.NextDouble()); return new Vector2((float)(r * Math.Cos(a)), (float)(r * Math.Sin(a))); }
        }
    }

    [Serializable]
    public struct Keyframe
    {
        public float time, value, inTangent, outTangent;
        public Keyframe(float time, float value) { this.time = time; this.value = value; inTangent = outTangent = 0; }
        public Keyframe(float time, float value, float inTangent, float outTangent) { this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent; }
    }

    [Serializable]
    public class AnimationCurve
    {
        public Keyframe[] keys;
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys ?? new Keyframe[0]; }
        public int length => keys.Length;
        public static AnimationCurve Linear(float t0, float v0, float t1, float v1) => new AnimationCurve(new Keyframe(t0, v0), new Keyframe(t1, v1));
        public static AnimationCurve EaseInOut(float t0, float v0, float t1, float v1) => Linear(t0, v0, t1, v1);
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

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask m) => m.value;
        public static implicit operator LayerMask(int v) => new LayerMask { value = v };
    }
}
