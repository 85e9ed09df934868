// Stand-in for the Unity engine's platform side, playing an Android phone: Application, Screen,
// PlayerPrefs, Resources, Debug, GUI, Texture2D and the Android Java bridge (which only logs).
using System;
using System.Collections.Generic;
using System.IO;
using StbImageWriteSharp;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXPlayer,
        IPhonePlayer,
        Android
    }

    public enum SystemLanguage
    {
        English,
        Korean,
        Portuguese,
        Turkish
    }

    public static class Application
    {
        public static int targetFrameRate;

        public static RuntimePlatform platform => RuntimePlatform.Android;

        public static bool isEditor => false;

        /// <summary>
        /// Follows the machine's locale, as LANG names it.
        /// </summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                string lang = Environment.GetEnvironmentVariable("LANG") ?? "";
                if (lang.StartsWith("tr"))
                    return SystemLanguage.Turkish;
                if (lang.StartsWith("pt"))
                    return SystemLanguage.Portuguese;
                if (lang.StartsWith("ko"))
                    return SystemLanguage.Korean;
                return SystemLanguage.English;
            }
        }

        /// <summary>
        /// The folder that PERSISTENT_DATA_PATH names, else one under the user's home.
        /// </summary>
        public static string persistentDataPath => Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "tank-arena");

        public static void OpenURL(string url)
        {
            Debug.Log("OpenURL " + url);
        }
    }

    public static class Screen
    {
        public static int width => 1280;
        public static int height => 720;
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class Resources
    {
        /// <summary>
        /// A TextAsset with the text of Resources/path.txt beside the build, or null.
        /// </summary>
        public static Object Load(string path)
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
            return File.Exists(file) ? new TextAsset(File.ReadAllText(file)) : null;
        }
    }

    /// <summary>
    /// Values live in memory; Save writes them to a file in persistentDataPath, read back when
    /// the next run starts.
    /// </summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out object value) && value is int number ? number : defaultValue;

        public static void SetInt(string key, int value)
        {
            values[key] = value;
        }

        public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out object value) && value is string text ? text : defaultValue;

        public static void SetString(string key, string value)
        {
            values[key] = value;
        }

        public static void Save()
        {
            var lines = new List<string>();
            foreach (KeyValuePair<string, object> pair in values)
                lines.Add((pair.Value is int ? "int" : "string") + "\t" + pair.Key + "\t" + pair.Value);
            File.WriteAllLines(FilePath, lines);
        }

        internal static void Load()
        {
            values.Clear();
            if (!File.Exists(FilePath))
                return;
            foreach (string line in File.ReadAllLines(FilePath))
            {
                string[] parts = line.Split('\t', 3);
                if (parts.Length == 3)
                    values[parts[1]] = parts[0] == "int" ? int.Parse(parts[2]) : parts[2];
            }
        }
    }

    public enum TextAnchor
    {
        UpperCenter
    }

    public class GUIStyleState
    {
        public Color textColor;
    }

    public class GUIStyle
    {
        public TextAnchor alignment;
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }

    public static class GUI
    {
        /// <summary>
        /// No pixels: the last text drawn is kept, for the example to print.
        /// </summary>
        public static string lastText;

        public static void Label(Rect position, string text, GUIStyle style)
        {
            lastText = text;
        }
    }

    public enum TextureFormat
    {
        RGB24
    }

    /// <summary>
    /// No renderer: ReadPixels leaves the texture blank, and EncodeToPNG writes a real PNG of it.
    /// </summary>
    public class Texture2D : Object
    {
        readonly int width, height;
        readonly byte[] pixels;

        public Texture2D(int width, int height, TextureFormat format, bool mipChain)
        {
            this.width = width;
            this.height = height;
            pixels = new byte[width * height * 3];
        }

        public void ReadPixels(Rect source, int destX, int destY)
        {
        }

        public void Apply()
        {
        }

        public byte[] EncodeToPNG()
        {
            using (var stream = new MemoryStream())
            {
                new ImageWriter().WritePng(pixels, width, height, ColorComponents.RedGreenBlue, stream);
                return stream.ToArray();
            }
        }
    }

    /// <summary>
    /// No Java here: each call is logged; a string answer is the field's or method's name, any
    /// other answer an object named after the call.
    /// </summary>
    public class AndroidJavaObject
    {
        readonly string className;

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
        }

        public void Call(string methodName, params object[] args)
        {
            Answer<object>(methodName, args);
        }

        public T Call<T>(string methodName, params object[] args) => Answer<T>(methodName, args);

        protected T Answer<T>(string member, object[] args)
        {
            string call = className + "." + member + (args == null ? "" : "(" + string.Join(", ", args) + ")");
            Debug.Log(call);
            return (T)(typeof(T) == typeof(string) ? member : (object)new AndroidJavaObject(call));
        }

        public override string ToString() => className;
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }

        public T GetStatic<T>(string fieldName) => Answer<T>(fieldName, null);

        public T CallStatic<T>(string methodName, params object[] args) => Answer<T>(methodName, args);
    }
}
