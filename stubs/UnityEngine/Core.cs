// Stand-in for the Unity engine's small services: Debug (to the console), Application,
// PlayerPrefs (kept in a file), Input (settable by the host), Screen, Gizmos, LayerMask,
// AnimationCurve and the inspector attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Debug writes each message to the console, prefixed with its type unless it is a plain log,
    /// and hands it through Application.RaiseLog to logMessageReceived. PlayerPrefs reads its JSON
    /// file on first use and writes the whole file back on every change; setting Folder drops the
    /// cache so the next read loads from the new place. Input only holds what the host sets: a
    /// mouse press or release stamped with the next frame number reads as Down or Up during that
    /// one frame.
    /// </summary>
    public enum LogType
    {
        Error = 0,
        Assert = 1,
        Warning = 2,
        Log = 3,
        Exception = 4
    }

    public static class Debug
    {
        private static void Write(LogType type, object message, Object context = null)
        {
            var text = message == null ? "Null" : message.ToString();
            var prefix = type == LogType.Log ? "" : "[" + type + "] ";
            Console.WriteLine(prefix + text);
            Application.RaiseLog(text, type);
        }

        public static void Log(object message) { Write(LogType.Log, message); }
        public static void Log(object message, Object context) { Write(LogType.Log, message, context); }
        public static void LogFormat(string format, params object[] args) { Write(LogType.Log, string.Format(format, args)); }
        public static void LogWarning(object message) { Write(LogType.Warning, message); }
        public static void LogWarning(object message, Object context) { Write(LogType.Warning, message, context); }
        public static void LogError(object message) { Write(LogType.Error, message); }
        public static void LogError(object message, Object context) { Write(LogType.Error, message, context); }
        public static void LogErrorFormat(string format, params object[] args) { Write(LogType.Error, string.Format(format, args)); }
        public static void LogException(Exception exception) { Write(LogType.Exception, exception); }
        public static void LogException(Exception exception, Object context) { Write(LogType.Exception, exception, context); }
    }

    public enum RuntimePlatform
    {
        LinuxPlayer = 13,
        Android = 11,
        IPhonePlayer = 8
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        /// <summary>
        /// The stack trace is always empty here, where Unity passes the one it recorded.
        /// </summary>
        internal static void RaiseLog(string text, LogType type) { logMessageReceived?.Invoke(text, "", type); }

        /// <summary>
        /// Fixed answers, where Unity reports the running player and the version set for the
        /// project.
        /// </summary>
        public static bool isPlaying { get { return true; } }
        public static bool isEditor { get { return false; } }
        public static bool isMobilePlatform { get { return false; } }
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static string version { get { return "1.0"; } }
        public static int targetFrameRate { get; set; } = -1;

        /// <summary>
        /// There is no browser: the address is printed.
        /// </summary>
        public static void OpenURL(string url)
        {
            Debug.Log("[OpenURL] " + url);
        }

        /// <summary>
        /// Only prints; Unity closes the running player.
        /// </summary>
        public static void Quit() { Console.WriteLine("[Application] Quit"); }
    }

    public static class PlayerPrefs
    {
        private static Dictionary<string, JsonElement> _values;
        private static string _folder;

        /// <summary>
        /// Where the prefs file lives: set by the host, else PLAYERPREFS_DIR, else a folder under
        /// the user's local application data. Setting it reloads from that folder.
        /// </summary>
        public static string Folder
        {
            get
            {
                return _folder ?? Environment.GetEnvironmentVariable("PLAYERPREFS_DIR")
                    ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Garbebex");
            }
            set
            {
                _folder = value;
                _values = null;
            }
        }

        private static string FilePath { get { return Path.Combine(Folder, "playerprefs.json"); } }

        private static Dictionary<string, JsonElement> Values
        {
            get
            {
                if (_values == null)
                    _values = File.Exists(FilePath)
                        ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath))
                        : new Dictionary<string, JsonElement>();
                return _values;
            }
        }

        private static void Set(string key, object value)
        {
            Values[key] = JsonSerializer.SerializeToElement(value);
            // Every set writes the file at once, where Unity keeps changes in memory until Save or
            // quitting.
            Save();
        }

        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value); }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values.TryGetValue(key, out var value) && value.ValueKind == JsonValueKind.Number && value.TryGetInt32(out var i) ? i : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            return Values.TryGetValue(key, out var value) && value.ValueKind == JsonValueKind.Number ? value.GetSingle() : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Values.TryGetValue(key, out var value) && value.ValueKind == JsonValueKind.String ? value.GetString() : defaultValue;
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }

        public static void DeleteKey(string key)
        {
            if (Values.Remove(key))
                Save();
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }

        public static void Save()
        {
            Directory.CreateDirectory(Folder);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
        }
    }

    public enum KeyCode
    {
        None = 0,
        Space = 32,
        LeftShift = 304
    }

    public static class Input
    {
        private static readonly HashSet<KeyCode> HeldKeys = new HashSet<KeyCode>();
        private static readonly bool[] MouseHeld = new bool[3];
        private static readonly int[] MouseChangedFrame = { -1, -1, -1 };

        static Input()
        {
            PlayerLoop.Reseted += () =>
            {
                HeldKeys.Clear();
                Array.Clear(MouseHeld, 0, MouseHeld.Length);
                mousePosition = Vector3.zero;
            };
        }

        public static Vector3 mousePosition { get; set; }

        /// <summary>
        /// The host presses or releases a mouse button; the change shows for the next frame.
        /// </summary>
        public static void SetMouseButton(int button, bool down)
        {
            if (MouseHeld[button] == down)
                return;
            MouseHeld[button] = down;
            MouseChangedFrame[button] = Time.frameCount + 1;
        }

        public static void SetKey(KeyCode key, bool down)
        {
            if (down)
                HeldKeys.Add(key);
            else
                HeldKeys.Remove(key);
        }

        public static bool GetMouseButton(int button) { return MouseHeld[button]; }
        public static bool GetMouseButtonDown(int button) { return MouseHeld[button] && MouseChangedFrame[button] == Time.frameCount; }
        public static bool GetMouseButtonUp(int button) { return !MouseHeld[button] && MouseChangedFrame[button] == Time.frameCount; }
        public static bool GetKey(KeyCode key) { return HeldKeys.Contains(key); }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed sizes unless the host sets them, where Unity reports the window's size and has no
        /// setters.
        /// </summary>
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
    }

    /// <summary>
    /// Editor drawing: there is no scene view, so nothing is drawn.
    /// </summary>
    public static class Gizmos
    {
        public static Color color { get; set; }

        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
    }

    [Serializable]
    public struct LayerMask
    {
        private static readonly string[] Names = new string[32];

        private int m_Mask;

        public int value
        {
            get { return m_Mask; }
            set { m_Mask = value; }
        }

        static LayerMask()
        {
            Names[0] = "Default";
            Names[1] = "TransparentFX";
            Names[2] = "Ignore Raycast";
            Names[4] = "Water";
            Names[5] = "UI";
        }

        /// <summary>
        /// The project's layer names, as its settings would hold them.
        /// </summary>
        public static void SetLayerName(int layer, string name) { Names[layer] = name; }

        public static int NameToLayer(string layerName) { return Array.IndexOf(Names, layerName); }
        public static string LayerToName(int layer) { return Names[layer] ?? ""; }

        public static int GetMask(params string[] layerNames)
        {
            return layerNames.Select(NameToLayer).Where(l => l >= 0).Aggregate(0, (mask, l) => mask | 1 << l);
        }

        public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
        public static implicit operator LayerMask(int intVal) { return new LayerMask { m_Mask = intVal }; }
    }

    [Serializable]
    public struct Keyframe
    {
        public float time;
        public float value;

        public Keyframe(float time, float value) { this.time = time; this.value = value; }
    }

    /// <summary>
    /// Evaluated by straight lines between its keys, held flat past the ends.
    /// </summary>
    [Serializable]
    public class AnimationCurve
    {
        public Keyframe[] keys;

        /// <summary>
        /// Unity gives keys made with Keyframe(time, value) flat tangents and eases between them;
        /// this curve runs straight unless made by EaseInOut.
        /// </summary>
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            return new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));
        }

        public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            var curve = Linear(timeStart, valueStart, timeEnd, valueEnd);
            curve._smooth = true;
            return curve;
        }

        private bool _smooth;

        public float Evaluate(float time)
        {
            if (keys == null || keys.Length == 0)
                return 0f;
            if (time <= keys[0].time)
                return keys[0].value;
            for (var i = 1; i < keys.Length; i++)
                if (time <= keys[i].time)
                {
                    var t = (time - keys[i - 1].time) / (keys[i].time - keys[i - 1].time);
                    if (_smooth)
                        t = Mathf.SmoothStep(0f, 1f, t);
                    return keys[i - 1].value + (keys[i].value - keys[i - 1].value) * t;
                }
            return keys[keys.Length - 1].value;
        }
    }

    public interface ISerializationCallbackReceiver
    {
        void OnBeforeSerialize();
        void OnAfterDeserialize();
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class PropertyAttribute : Attribute { }

    public sealed class HeaderAttribute : PropertyAttribute
    {
        public readonly string header;

        public HeaderAttribute(string header) { this.header = header; }
    }

    public sealed class SpaceAttribute : PropertyAttribute
    {
        public SpaceAttribute() { }
        /// <summary>
        /// The height is dropped, where Unity keeps it in a height field.
        /// </summary>
        public SpaceAttribute(float height) { }
    }

    public sealed class TooltipAttribute : PropertyAttribute
    {
        public readonly string tooltip;

        public TooltipAttribute(string tooltip) { this.tooltip = tooltip; }
    }

    public sealed class RangeAttribute : PropertyAttribute
    {
        public readonly float min;
        public readonly float max;

        public RangeAttribute(float min, float max) { this.min = min; this.max = max; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
    }
}
