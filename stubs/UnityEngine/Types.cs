// Stand-in for the Unity engine (UnityEngine): not Unity. Values, assets, Resources, PlayerPrefs, logging, the
// device (Handheld, Screen, Application), audio and animation, only as far as Leaf's code calls them.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 operator +(Vector2 a, Vector2 b)
        {
            return new Vector2(a.x + b.x, a.y + b.y);
        }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 one
        {
            get { return new Vector3(1, 1, 1); }
        }
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a = 1)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white
        {
            get { return new Color(1, 1, 1); }
        }

        public override string ToString()
        {
            // Gives a "#RRGGBB" hex string and drops alpha, whereas Unity prints "RGBA(r, g, b,
            // a)" with decimal values.
            return string.Format("#{0:X2}{1:X2}{2:X2}", (int)Math.Round(r * 255), (int)Math.Round(g * 255), (int)Math.Round(b * 255));
        }
    }

    public static class ColorUtility
    {
        /// <summary>
        /// Only the seven-character "#RRGGBB" form parses, whereas Unity also accepts short forms,
        /// an alpha pair and colour names such as "red".
        /// </summary>
        public static bool TryParseHtmlString(string htmlString, out Color color)
        {
            color = new Color(0, 0, 0);
            int rgb;
            if (htmlString == null || htmlString.Length != 7 || htmlString[0] != '#'
                || !int.TryParse(htmlString.Substring(1), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out rgb))
            {
                return false;
            }
            color = new Color((rgb >> 16 & 255) / 255f, (rgb >> 8 & 255) / 255f, (rgb & 255) / 255f);
            return true;
        }
    }

    public static class Mathf
    {
        public static int Clamp(int value, int min, int max)
        {
            // Math.Clamp throws an ArgumentException when min is greater than max, whereas Unity's
            // Mathf.Clamp returns a value without throwing.
            return Math.Clamp(value, min, max);
        }
    }

    public static class Random
    {
        private static readonly System.Random random = new System.Random();

        public static int Range(int min, int max)
        {
            return random.Next(min, max);
        }
    }

    public static class Time
    {
        public static float deltaTime
        {
            get { return Engine.deltaTime; }
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("[Error] " + message);
        }

        public static void LogErrorFormat(string format, params object[] args)
        {
            LogError(string.Format(format, args));
        }
    }

    public enum SystemLanguage
    {
        ChineseSimplified,
        ChineseTraditional,
        English,
        French,
    }

    public enum RuntimePlatform
    {
        OSXPlayer,
        IPhonePlayer,
        Android,
        LinuxPlayer,
    }

    public static class Application
    {
        public static SystemLanguage systemLanguage
        {
            // Always English here, whereas Unity reports the device's language.
            get { return SystemLanguage.English; }
        }

        public static string identifier
        {
            get { return "com.evtario.leaf"; }
        }

        public static RuntimePlatform platform
        {
            // Always LinuxPlayer here, whatever machine the code runs on.
            get { return RuntimePlatform.LinuxPlayer; }
        }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Screen
    {
        /// <summary>
        /// The value is only stored and has no effect on any device.
        /// </summary>
        public static int sleepTimeout { get; set; }
    }

    // A device: the stand-in only says that it vibrated.
    public static class Handheld
    {
        public static void Vibrate()
        {
            Console.WriteLine("[Handheld] Vibrate");
        }
    }

    // Kept in memory, and in a JSON file when the host names one.
    public static class PlayerPrefs
    {
        internal static string file;
        private static Dictionary<string, int> values = new Dictionary<string, int>();

        internal static void Open(string path)
        {
            file = path;
            values = path != null && File.Exists(path)
                ? JsonSerializer.Deserialize<Dictionary<string, int>>(File.ReadAllText(path))
                : new Dictionary<string, int>();
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            int value;
            return values.TryGetValue(key, out value) ? value : defaultValue;
        }

        /// <summary>
        /// Writes the file on every change, whereas Unity writes PlayerPrefs only on Save or when
        /// the application quits.
        /// </summary>
        public static void SetInt(string key, int value)
        {
            values[key] = value;
            Save();
        }

        public static bool HasKey(string key)
        {
            return values.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            values.Remove(key);
            Save();
        }

        public static void Save()
        {
            if (file != null)
            {
                File.WriteAllText(file, JsonSerializer.Serialize(values));
            }
        }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
        public float length { get; internal set; }
    }

    // Text assets come from the Resources folder, prefabs from the host; any other missing asset is a blank
    // placeholder named after its path.
    public static class Resources
    {
        private static readonly Dictionary<string, Object> placeholders = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            return Load<Object>(path);
        }

        public static T Load<T>(string path) where T : Object
        {
            Object asset;
            if (Engine.prefabs.TryGetValue(path, out asset) || placeholders.TryGetValue(typeof(T).Name + ":" + path, out asset))
            {
                return asset as T;
            }
            string folder = Path.Combine(Engine.ResourcesFolder, Path.GetDirectoryName(path));
            string name = Path.GetFileName(path);
            string textFile = Directory.Exists(folder) ? Directory.GetFiles(folder, name + ".*").FirstOrDefault() : null;
            if (textFile != null)
            {
                asset = new TextAsset { name = name, text = File.ReadAllText(textFile) };
            }
            else if (typeof(T) == typeof(Sprite))
            {
                asset = new Sprite { name = name };
            }
            else if (typeof(T) == typeof(AudioClip))
            {
                asset = new AudioClip { name = name };
            }
            else if (typeof(T) == typeof(Object) || typeof(T) == typeof(GameObject))
            {
                asset = Engine.NewPrefab(name);
            }
            placeholders[typeof(T).Name + ":" + path] = asset;
            return asset as T;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class Animator : Behaviour
    {
        // Host side: the state last played, null until one is.
        public string stateName { get; private set; }

        /// <summary>
        /// Only the state name is recorded; layer and normalizedTime are ignored and no animation
        /// runs.
        /// </summary>
        public void Play(string stateName, int layer = -1, float normalizedTime = 0)
        {
            this.stateName = stateName;
        }

        public void Rebind()
        {
            stateName = null;
        }
    }

    // A speaker: it says what it plays. A looping clip plays until stopped, another one for its length.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        private bool playing;
        private double startTime;

        public bool isPlaying
        {
            get { return playing && clip != null && (loop || Engine.time - startTime < clip.length); }
        }

        public void Play()
        {
            if (clip != null)
            {
                Console.WriteLine("[Audio] " + clip.name + (loop ? " (loop)" : string.Empty));
            }
            playing = true;
            startTime = Engine.time;
        }

        public void Stop()
        {
            if (isPlaying)
            {
                Console.WriteLine("[Audio] stop " + clip.name);
            }
            playing = false;
        }
    }

    public class ParticleSystem : Component
    {
        public MainModule main
        {
            get { return new MainModule(); }
        }

        public struct MainModule
        {
            public float duration
            {
                // Always 0 here, whereas Unity returns the system's configured duration.
                get { return 0; }
            }
        }
    }
}
