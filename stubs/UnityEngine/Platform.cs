// Stand-in for Unity's platform services: Application, Time, Input, Screen, Debug, Handheld,
// PlayerPrefs (a JSON file in the persistent data folder), JsonUtility (through Newtonsoft.Json),
// Resources (the game's Resources folder beside the build and the host's prefabs) and the
// Inspector attributes. A phone's services (store page, vibration) only write a line.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public enum RuntimePlatform { WindowsEditor, LinuxPlayer, Android, IPhonePlayer }

    public enum KeyCode { None, Escape }

    public static class Application
    {
        /// <summary>
        /// Fixed at LinuxPlayer, so platform checks never see Android or iPhone, unlike Unity,
        /// which reports the running platform.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        /// <summary>
        /// A fixed name, where Unity returns the product name set in Player Settings.
        /// </summary>
        public static string productName => "Game";
        public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");

        /// <summary>PERSISTENT_DATA_PATH, else ./PersistentData; created on use.</summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                path = Path.GetFullPath(string.IsNullOrEmpty(path) ? "PersistentData" : path);
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static void OpenURL(string url) => Console.Error.WriteLine("[phone] open URL " + url);
    }

    public static class Handheld
    {
        public static void Vibrate() => Console.Error.WriteLine("[phone] vibrate");
    }

    public static class Time
    {
        internal static double elapsed;
        public static float timeScale = 1f;
        public static float deltaTime { get; internal set; }
        public static float time => (float)elapsed;
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1920 by 1080, while Unity reports the current screen or window size.
        /// </summary>
        public static int width => 1920;
        public static int height => 1080;
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> pending = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
        static bool tapPending, tapped;
        static Vector3 tapPoint;

        public static Vector3 mousePosition { get; private set; }
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        /// <summary>
        /// Only button 0 ever reads as down, and only from host taps; Unity reports every mouse
        /// button.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && tapped;

        internal static void Press(KeyCode key) => pending.Add(key);

        internal static void Tap(Vector3 point)
        {
            tapPending = true;
            tapPoint = point;
        }

        internal static void BeginFrame()
        {
            down.Clear();
            down.UnionWith(pending);
            pending.Clear();
            tapped = tapPending;
            tapPending = false;
            if (tapped) mousePosition = tapPoint;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
        public static void LogError(object message) => Console.Error.WriteLine("ERROR: " + message);
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;
        static string loadedFrom;

        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        static Dictionary<string, object> Values
        {
            get
            {
                if (values == null || loadedFrom != FilePath)
                {
                    loadedFrom = FilePath;
                    values = File.Exists(loadedFrom)
                        ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(loadedFrom))
                        : new Dictionary<string, object>();
                }
                return values;
            }
        }

        /// <summary>
        /// Writes the whole file on every set, whereas Unity keeps changes in memory until
        /// PlayerPrefs.Save or quit.
        /// </summary>
        static void Set(string key, object value)
        {
            Values[key] = value;
            File.WriteAllText(loadedFrom, JsonConvert.SerializeObject(values, Formatting.Indented));
        }

        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) => Values.TryGetValue(key, out object v) && v is long l ? (int)l : defaultValue;
        public static void SetInt(string key, int value) => Set(key, (long)value);
        public static string GetString(string key) => Values.TryGetValue(key, out object v) && v is string s ? s : "";
        public static void SetString(string key, string value) => Set(key, value);

        public static void DeleteAll()
        {
            Values.Clear();
            File.Delete(loadedFrom);
        }
    }

    public static class JsonUtility
    {
        // Public fields only, as Unity's serializer: properties such as Card.IsActive stay out.
        class FieldsOnly : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                List<MemberInfo> members = new List<MemberInfo>();
                // Private fields marked SerializeField are left out here, though Unity's
                // JsonUtility writes them.
                foreach (FieldInfo f in objectType.GetFields(BindingFlags.Instance | BindingFlags.Public))
                    if (!f.IsDefined(typeof(NonSerializedAttribute))) members.Add(f);
                return members;
            }
        }

        static readonly JsonSerializerSettings settings = new JsonSerializerSettings { ContractResolver = new FieldsOnly() };

        public static string ToJson(object obj) => ToJson(obj, false);
        public static string ToJson(object obj, bool prettyPrint) => JsonConvert.SerializeObject(obj, prettyPrint ? Formatting.Indented : Formatting.None, settings);
        public static T FromJson<T>(string json) => JsonConvert.DeserializeObject<T>(json, settings);
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();

        public static Object Load(string path) => Load(path, typeof(Object));

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (registered.TryGetValue(path, out Object asset))
                return systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
            if (systemTypeInstance.IsAssignableFrom(typeof(TextAsset)) && File.Exists(file))
                return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
            return null;
        }

        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
    }

    public class Texture2D : Object
    {
        public int width, height;
    }

    public class Sprite : Object
    {
        /// <summary>
        /// Returns an empty sprite and ignores all three arguments, where Unity builds the sprite
        /// from that area of the texture.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite();
    }

    public class Font : Object
    {
        public Material material;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }

    [AttributeUsage(AttributeTargets.Field)]
    public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class SpaceAttribute : Attribute { public SpaceAttribute(float height) { } }
}
