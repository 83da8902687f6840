// Stand-in for Unity's engine (UnityEngine): Time, Random, Application, Screen, Debug, PlayerPrefs, JsonUtility, settings, attributes and IMGUI. Not Unity's code.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    // Simulated clock: each Engine.Step is one frame of a fixed 1/30 s, scaled by timeScale.
    public static class Time
    {
        internal static double t, ut;
        public static float timeScale { get; set; } = 1;
        public static float unscaledDeltaTime => 1f / 30;
        public static float deltaTime => unscaledDeltaTime * timeScale;
        public static float time => (float)t;
        public static double timeAsDouble => t;
        public static float unscaledTime => (float)ut;
        /// <summary>
        /// This is the simulated unscaled clock, not wall time as in Unity, so it only advances
        /// with Engine.Step.
        /// </summary>
        public static float realtimeSinceStartup => (float)ut;
        public static int frameCount { get; private set; }
        internal static void Advance() { frameCount++; ut += 1.0 / 30; t += timeScale / 30.0; }
    }

    // Seeded, deterministic xorshift128 generator; its State can be saved and restored.
    public static class Random
    {
        [Serializable]
        public struct State { public int s0, s1, s2, s3; }

        static uint a, b, c, d;
        /// <summary>
        /// Every run starts from seed 1, so sequences repeat across runs unless InitState or state
        /// is used. Unity seeds its generator differently on each start.
        /// </summary>
        static Random() => InitState(1);

        public static void InitState(int seed)
        {
            a = (uint)seed;
            b = a * 1812433253u + 1;
            c = b * 1812433253u + 1;
            d = c * 1812433253u + 1;
        }
        public static State state
        {
            get => new State { s0 = (int)a, s1 = (int)b, s2 = (int)c, s3 = (int)d };
            set { a = (uint)value.s0; b = (uint)value.s1; c = (uint)value.s2; d = (uint)value.s3; }
        }
        static uint Next()
        {
            uint t = a ^ (a << 11);
            a = b; b = c; c = d;
            return d = d ^ (d >> 19) ^ t ^ (t >> 8);
        }
        public static float value => (Next() & 0x7FFFFF) / (float)0x7FFFFF;
        public static float Range(float minInclusive, float maxInclusive) => minInclusive + (maxInclusive - minInclusive) * value;
        public static int Range(int minInclusive, int maxExclusive)
        {
            long span = (long)maxExclusive - minInclusive;
            return span == 0 ? minInclusive : span > 0 ? (int)(minInclusive + Next() % span) : (int)(minInclusive - Next() % -span);
        }
    }

    public static class Application
    {
        static string dataPath;
        /// <summary>Default &lt;current dir&gt;/PersistentData; the setter is the stand-in's (host and tests choose the folder).</summary>
        public static string persistentDataPath
        {
            get { var p = dataPath ?? Path.Combine(Directory.GetCurrentDirectory(), "PersistentData"); Directory.CreateDirectory(p); return p; }
            set => dataPath = value;
        }
        /// <summary>
        /// The value is stored only. The clock stays at 30 frames a second whatever is set, while
        /// Unity paces frames by it.
        /// </summary>
        public static int targetFrameRate { get; set; } = -1;
        public static bool isFocused => true;
        /// <summary>
        /// Always English, whereas Unity reports the operating system's language.
        /// </summary>
        public static SystemLanguage systemLanguage => SystemLanguage.English;
        public static event Action quitting;
        /// <summary>
        /// This only raises quitting, and the process keeps running. Unity's player shuts down.
        /// </summary>
        public static void Quit() => quitting?.Invoke();
        /// <summary>
        /// Does nothing, whereas Unity opens the URL with the system's default handler.
        /// </summary>
        public static void OpenURL(string url) { }
    }

    public enum SystemLanguage { Chinese, English, French, German, Italian, Japanese, Korean, Portuguese, Russian, Spanish, ChineseSimplified, ChineseTraditional, Unknown }
    public enum FullScreenMode { ExclusiveFullScreen, FullScreenWindow, MaximizedWindow, Windowed }

    public struct Resolution
    {
        public int width, height, refreshRate;
        public override string ToString() => $"{width} x {height} @ {refreshRate}Hz";
    }

    // The game's window on a fixed 1920x1080 display.
    public static class Screen
    {
        // The window keeps the size and mode it is given, and Unity's player keeps them for the next start (in PlayerPrefs).
        const string widthKey = "Screenmanager Resolution Width", heightKey = "Screenmanager Resolution Height", modeKey = "Screenmanager Fullscreen mode";
        public static int width => PlayerPrefs.GetInt(widthKey, 1920);
        public static int height => PlayerPrefs.GetInt(heightKey, 1080);
        public static Resolution currentResolution => new Resolution { width = 1920, height = 1080, refreshRate = 60 };
        public static FullScreenMode fullScreenMode
        {
            get => (FullScreenMode)PlayerPrefs.GetInt(modeKey, (int)FullScreenMode.FullScreenWindow);
            set => PlayerPrefs.SetInt(modeKey, (int)value);
        }
        public static void SetResolution(int width, int height, FullScreenMode fullscreenMode)
        {
            PlayerPrefs.SetInt(widthKey, width);
            PlayerPrefs.SetInt(heightKey, height);
            fullScreenMode = fullscreenMode;
        }
        public static void SetResolution(int width, int height, bool fullscreen) => SetResolution(width, height, fullscreen ? FullScreenMode.FullScreenWindow : FullScreenMode.Windowed);
    }

    public static class SystemInfo
    {
        /// <summary>
        /// Fixed values, unlike Unity, which reports the actual graphics device.
        /// </summary>
        public static string graphicsDeviceVendor => "Stand-in";
        public static string graphicsDeviceName => "Stand-in renderer";
        public static int graphicsMemorySize => 4096;
    }

    // Unity's built-in layers only.
    public struct LayerMask
    {
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" };
        public static int NameToLayer(string layerName) => Array.IndexOf(names, layerName);
    }

    /// <summary>
    /// The value is stored only and changes no frame timing, unlike Unity.
    /// </summary>
    public static class QualitySettings { public static int vSyncCount { get; set; } = 1; }
    public static class Cursor { public static bool visible { get; set; } = true; }

    public static class Debug
    {
        public static void Log(object message) => Console.Out.WriteLine(Text(message));
        public static void LogWarning(object message) => Console.Out.WriteLine("Warning: " + Text(message));
        public static void LogError(object message) => Console.Out.WriteLine("Error: " + Text(message));
        public static void LogException(Exception exception) => LogError(exception);
        static string Text(object m) => m?.ToString() ?? "Null";
    }

    // Kept in <persistentDataPath>/PlayerPrefs.json, written at every change.
    public static class PlayerPrefs
    {
        static JObject prefs;
        static string file;
        static JObject P
        {
            get
            {
                var f = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
                if (f != file) { file = f; prefs = File.Exists(f) ? JObject.Parse(File.ReadAllText(f)) : new JObject(); }
                return prefs;
            }
        }
        static T Get<T>(string key, T fallback, JTokenType type) => P[key] is JToken v && v.Type == type ? v.ToObject<T>() : fallback;
        static void Set(string key, JToken value) { P[key] = value; Save(); }
        public static string GetString(string key, string defaultValue = "") => Get(key, defaultValue, JTokenType.String);
        public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue, JTokenType.Integer);
        public static float GetFloat(string key, float defaultValue = 0) => Get(key, defaultValue, JTokenType.Float);
        public static void SetString(string key, string value) => Set(key, value);
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static bool HasKey(string key) => P.ContainsKey(key);
        public static void DeleteKey(string key) { P.Remove(key); Save(); }
        public static void Save() => File.WriteAllText(file ?? Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"), P.ToString());
    }

    // Unity's JsonUtility semantics (public and [SerializeField] fields, no properties), written by Newtonsoft.Json.
    public static class JsonUtility
    {
        static readonly JsonSerializerSettings settings = new JsonSerializerSettings { ContractResolver = new FieldsOnly() };
        public static string ToJson(object obj, bool prettyPrint = false) => obj == null ? "" : JsonConvert.SerializeObject(obj, prettyPrint ? Formatting.Indented : Formatting.None, settings);
        public static T FromJson<T>(string json) => JsonConvert.DeserializeObject<T>(json, settings);
        public static object FromJson(string json, Type type) => JsonConvert.DeserializeObject(json, type, settings);
        public static void FromJsonOverwrite(string json, object objectToOverwrite) => JsonConvert.PopulateObject(json, objectToOverwrite, settings);

        sealed class FieldsOnly : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type t)
            {
                var list = new List<MemberInfo>();
                for (; t != null && t != typeof(object); t = t.BaseType)
                    list.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(f => !f.IsNotSerialized && !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField)))));
                return list;
            }
            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization ms)
            {
                var p = base.CreateProperty(member, ms);
                p.Readable = p.Writable = true;
                return p;
            }
        }
    }

    [AttributeUsage(AttributeTargets.All)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class TextAreaAttribute : Attribute
    {
        public TextAreaAttribute() { }
        public TextAreaAttribute(int minLines, int maxLines) { }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        internal readonly Type[] types;
        public RequireComponent(Type requiredComponent) => types = new[] { requiredComponent };
        public RequireComponent(Type requiredComponent, Type requiredComponent2) => types = new[] { requiredComponent, requiredComponent2 };
        public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3) => types = new[] { requiredComponent, requiredComponent2, requiredComponent3 };
    }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
    public enum KeyCode { None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, KeypadEnter = 271 }

    // IMGUI, for the one OnGUI user (a developer console): it holds values and draws nothing.
    public sealed class Event
    {
        /// <summary>The event of the current OnGUI call; settable in the stand-in.</summary>
        public static Event current { get; set; } = new Event();
        public KeyCode keyCode;
    }

    public static class GUI
    {
        public static GUISkin skin { get; } = new GUISkin();
        public static void SetNextControlName(string name) { }
        public static void FocusControl(string name) { }
        /// <summary>
        /// Returns the text unchanged, because no input is ever typed. Unity returns the text as
        /// edited by the user.
        /// </summary>
        public static string TextField(Rect position, string text, GUIStyle style) => text;
    }

    /// <summary>
    /// Every call gives a fresh default style, so changes made to it are not kept. Unity returns
    /// the skin's own named style.
    /// </summary>
    public sealed class GUISkin { public GUIStyle GetStyle(string styleName) => new GUIStyle(); }
    public sealed class GUIStyleState { public Color textColor = Color.black; }

    public sealed class GUIStyle
    {
        public GUIStyleState normal = new GUIStyleState();
        public int fontSize;
        public GUIStyle() { }
        public GUIStyle(GUIStyle other) { normal.textColor = other.normal.textColor; fontSize = other.fontSize; }
    }
}
