// Stand-in for Unity's Debug, Application, Screen, Input, SceneManager, PlayerPrefs, JsonUtility and Resources.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Stands in for Unity's static services. Log lines go to the console and to Host.log, and
    /// input answers from internal key, axis and button state. PlayerPrefs is a JSON file at
    /// Host.prefsPath, read again whenever that path changes. JsonUtility walks fields by
    /// reflection, and a scene load only records the name of a pending scene.
    /// </summary>
    public static class Debug
    {
        static void Write(string line)
        {
            Console.WriteLine(line);
            Host.log.Add(line);
        }

        public static void Log(object message) { Write(message?.ToString() ?? "Null"); }
        internal static void LogError(object message) { Write("Error: " + message); }
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaLocalAreaNetwork
    }

    public static class Application
    {
        /// <summary>
        /// Only writes a log line, while Unity hands the URL to the system to open.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }

        public static NetworkReachability internetReachability
        {
            get
            {
                foreach (NetworkInterface n in NetworkInterface.GetAllNetworkInterfaces())
                    if (n.OperationalStatus == OperationalStatus.Up && n.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                        return NetworkReachability.ReachableViaLocalAreaNetwork;
                return NetworkReachability.NotReachable;
            }
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Width and height start at 1920 by 1080 and change only through the internal setters,
        /// while Unity reports the real screen or window size.
        /// </summary>
        public static int width { get; internal set; } = 1920;
        public static int height { get; internal set; } = 1080;
    }

    public enum KeyCode
    {
        C = 99,
        E = 101,
        Q = 113,
        R = 114,
        W = 119
    }

    public static class Input
    {
        internal static HashSet<KeyCode> keys = new HashSet<KeyCode>(), prevKeys = new HashSet<KeyCode>();
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static readonly bool[] buttons = new bool[3], prevButtons = new bool[3];
        internal static Vector3 mouse;

        public static Vector3 mousePosition { get { return mouse; } }
        public static bool GetKey(KeyCode key) { return keys.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return keys.Contains(key) && !prevKeys.Contains(key); }
        /// <summary>
        /// An axis that was never set reads as 0 here, while Unity throws an ArgumentException for
        /// an axis not defined in its input settings.
        /// </summary>
        public static float GetAxisRaw(string axisName) { return axes.TryGetValue(axisName, out float v) ? v : 0f; }
        public static bool GetMouseButtonUp(int button) { return !buttons[button] && prevButtons[button]; }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;
        static string loadedFrom;

        static Dictionary<string, object> Values
        {
            get
            {
                if (values == null || loadedFrom != Host.prefsPath)
                {
                    values = new Dictionary<string, object>();
                    loadedFrom = Host.prefsPath;
                    if (File.Exists(loadedFrom))
                        foreach (JsonProperty p in JsonDocument.Parse(File.ReadAllText(loadedFrom)).RootElement.EnumerateObject())
                            values[p.Name] = p.Value.ValueKind == JsonValueKind.String ? p.Value.GetString() : (object)p.Value.GetInt32();
                }
                return values;
            }
        }

        /// <summary>
        /// Every change writes the whole file at once, while Unity keeps changes in memory until
        /// PlayerPrefs.Save or quit; this stub offers no public Save.
        /// </summary>
        static void Set(string key, object value)
        {
            Values[key] = value;
            Save();
        }

        /// <summary>
        /// A stored value of another type gives the default, so GetInt on a key saved by SetString
        /// returns defaultValue.
        /// </summary>
        static T Get<T>(string key, T defaultValue) { return Values.TryGetValue(key, out object v) && v is T t ? t : defaultValue; }

        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value); }
        public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
        public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }

        static void Save()
        {
            StringBuilder sb = new StringBuilder("{");
            foreach (KeyValuePair<string, object> p in Values)
            {
                if (sb.Length > 1)
                    sb.Append(',');
                sb.Append(JsonSerializer.Serialize(p.Key)).Append(':').Append(JsonSerializer.Serialize(p.Value));
            }
            // Written aside and renamed over, so that a reader never sees a half-written file.
            string temp = loadedFrom + "." + Environment.ProcessId + ".tmp";
            File.WriteAllText(temp, sb.Append('}').ToString());
            File.Move(temp, loadedFrom, true);
        }
    }

    // Like Unity's serializer: public fields and [SerializeField] fields, [Serializable] nested types, enums as numbers; a type without a parameterless constructor is made without one.
    public static class JsonUtility
    {
        public static string ToJson(object obj)
        {
            if (obj is null)
                return "";
            MemoryStream ms = new MemoryStream();
            using (Utf8JsonWriter w = new Utf8JsonWriter(ms, new JsonWriterOptions { Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
                WriteObject(w, obj);
            return Encoding.UTF8.GetString(ms.ToArray());
        }

        public static T FromJson<T>(string json)
        {
            if (string.IsNullOrWhiteSpace(json))
                return default(T);
            object obj = Runtime.New(typeof(T));
            using (JsonDocument doc = JsonDocument.Parse(json))
                ReadFields(doc.RootElement, obj);
            return (T)obj;
        }

        static bool Writable(Type t)
        {
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsArray && Writable(t.GetElementType())
                || t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) && Writable(t.GetGenericArguments()[0])
                || Runtime.SerializableType(t) && !typeof(Object).IsAssignableFrom(t);
        }

        static void WriteObject(Utf8JsonWriter w, object obj)
        {
            w.WriteStartObject();
            foreach (FieldInfo f in Runtime.Fields(obj.GetType()))
                if (Writable(f.FieldType))
                {
                    w.WritePropertyName(f.Name);
                    WriteValue(w, f.GetValue(obj), f.FieldType);
                }
            w.WriteEndObject();
        }

        static void WriteValue(Utf8JsonWriter w, object v, Type t)
        {
            if (t == typeof(string))
                w.WriteStringValue((string)v ?? "");
            else if (t == typeof(bool))
                w.WriteBooleanValue((bool)v);
            else if (t == typeof(float))
                w.WriteRawValue(((float)v).ToString("R", CultureInfo.InvariantCulture));
            else if (t.IsEnum)
                w.WriteNumberValue(Convert.ToInt64(v));
            else if (t.IsPrimitive)
                w.WriteRawValue(Convert.ToString(v, CultureInfo.InvariantCulture));
            else if (t.IsArray || t.IsGenericType)
            {
                Type elementType = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                w.WriteStartArray();
                if (v != null)
                    foreach (object item in (IList)v)
                        WriteValue(w, item, elementType);
                w.WriteEndArray();
            }
            else
                WriteObject(w, v ?? Runtime.New(t));
        }

        static void ReadFields(JsonElement e, object obj)
        {
            if (e.ValueKind != JsonValueKind.Object)
                return;
            foreach (FieldInfo f in Runtime.Fields(obj.GetType()))
                if (Writable(f.FieldType) && e.TryGetProperty(f.Name, out JsonElement v))
                    f.SetValue(obj, ReadValue(v, f.FieldType, f.GetValue(obj)));
        }

        static object ReadValue(JsonElement v, Type t, object current)
        {
            if (t == typeof(string))
                return v.ValueKind == JsonValueKind.String ? v.GetString() : current;
            if (t == typeof(bool))
                return v.ValueKind == JsonValueKind.True || v.ValueKind != JsonValueKind.False && current is bool b && b;
            if (t.IsEnum)
                return v.ValueKind == JsonValueKind.Number ? Enum.ToObject(t, v.GetInt64()) : current;
            if (t.IsPrimitive)
                return v.ValueKind == JsonValueKind.Number ? Convert.ChangeType(v.GetDouble(), t, CultureInfo.InvariantCulture) : current;
            if (t.IsArray || t.IsGenericType)
            {
                if (v.ValueKind != JsonValueKind.Array)
                    return current;
                Type elementType = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                List<object> items = v.EnumerateArray().Select(x => ReadValue(x, elementType, elementType.IsValueType ? Activator.CreateInstance(elementType) : null)).ToList();
                IList list = t.IsArray ? Array.CreateInstance(elementType, items.Count) : (IList)Activator.CreateInstance(t);
                for (int i = 0; i < items.Count; i++)
                {
                    if (t.IsArray)
                        list[i] = items[i];
                    else
                        list.Add(items[i]);
                }
                return list;
            }
            object obj = current ?? Runtime.New(t);
            ReadFields(v, obj);
            return obj;
        }
    }

    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            return Host.resources.TryGetValue(path, out Object o) ? o as T : null;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            if (Host.scenes.ContainsKey(sceneName))
                Runtime.pendingScene = sceneName;
            else
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
        }

        public static Scene GetActiveScene() { return new Scene { name = Runtime.activeScene }; }
    }
}
