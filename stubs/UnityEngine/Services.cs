// Stands in for the Unity engine (not rebuilt): PlayerPrefs kept in a file, Resources read from
// plain prefab files, Application, Time, Screen, Debug, coroutine yields and attributes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Kept in the file named by the environment variable PLAYERPREFS_FILE (default:
    /// ~/.dungeon.playerprefs), one "key TAB type TAB value" line each, written on every change.
    /// </summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, string> values;
        internal static string path;

        private static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                {
                    path = path ?? Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".dungeon.playerprefs");
                    values = new Dictionary<string, string>();
                    if (File.Exists(path))
                    {
                        foreach (string line in File.ReadAllLines(path))
                        {
                            int tab = line.IndexOf('\t');
                            if (tab > 0)
                            {
                                values[Unescape(line.Substring(0, tab))] = Unescape(line.Substring(tab + 1));
                            }
                        }
                    }
                }
                return values;
            }
        }

        internal static void Use(string file)
        {
            path = file;
            values = null;
        }

        private static string Escape(string text)
        {
            return text.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n");
        }

        private static string Unescape(string text)
        {
            return text.Replace("\\n", "\n").Replace("\\t", "\t").Replace("\\\\", "\\");
        }

        private static void Write()
        {
            File.WriteAllLines(path, Values.Select(p => Escape(p.Key) + "\t" + Escape(p.Value)));
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value.ToString(CultureInfo.InvariantCulture);
            Write();
        }

        public static void SetFloat(string key, float value)
        {
            Values[key] = value.ToString("R", CultureInfo.InvariantCulture);
            Write();
        }

        public static void SetString(string key, string value)
        {
            Values[key] = value ?? string.Empty;
            Write();
        }

        public static int GetInt(string key, int defaultValue)
        {
            // Values are stored as untyped text, so GetInt also parses a number saved with
            // SetString. Unity keeps each key's type and returns the default for a key of another
            // type.
            return Values.TryGetValue(key, out string text) && int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out int value) ? value : defaultValue;
        }

        public static int GetInt(string key)
        {
            return GetInt(key, 0);
        }

        public static float GetFloat(string key)
        {
            return Values.TryGetValue(key, out string text) && float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out float value) ? value : 0f;
        }

        public static string GetString(string key)
        {
            return Values.TryGetValue(key, out string text) ? text : string.Empty;
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            if (Values.Remove(key))
            {
                Write();
            }
        }
    }

    /// <summary>
    /// Prefabs are plain text files NAME.txt in the Resources folder: "field = value" lines before
    /// any component set the object's own name, tag and layer; a line holding only a type name adds
    /// that component, and the "field = value" lines after it set its fields.
    /// </summary>
    public static class Resources
    {
        private static readonly Dictionary<string, GameObject> loaded = new Dictionary<string, GameObject>();
        internal static string folder;

        /// <summary>
        /// The type argument is ignored, and the prefab is returned whatever its type. Unity
        /// returns null when the asset is not of the requested type.
        /// </summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (loaded.TryGetValue(path, out GameObject prefab))
            {
                return prefab;
            }
            folder = folder ?? FindFolder();
            string file = Path.Combine(folder, path + ".txt");
            if (!File.Exists(file))
            {
                return null;
            }
            prefab = new GameObject(Path.GetFileName(path), true);
            object target = prefab;
            foreach (string raw in File.ReadAllLines(file))
            {
                string line = raw.Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                {
                    continue;
                }
                int equals = line.IndexOf('=');
                if (equals < 0)
                {
                    target = prefab.AddComponent(Engine.FindType(line));
                    continue;
                }
                Engine.SetMember(target, line.Substring(0, equals).Trim(), line.Substring(equals + 1).Trim());
            }
            loaded[path] = prefab;
            return prefab;
        }

        private static string FindFolder()
        {
            string here = AppContext.BaseDirectory;
            while (here != null && !Directory.Exists(Path.Combine(here, "Resources")))
            {
                here = Path.GetDirectoryName(here.TrimEnd(Path.DirectorySeparatorChar));
            }
            return here == null ? "Resources" : Path.Combine(here, "Resources");
        }
    }

    public static class Application
    {
        public static void LoadLevel(string name)
        {
            Engine.pendingLevel = name;
        }

        public static void Quit()
        {
            Engine.quitRequested = true;
        }
    }

    public static class Time
    {
        public static float deltaTime
        {
            get { return Engine.FrameTime; }
        }

        public static float time { get; internal set; }
    }

    public static class Screen
    {
        /// <summary>
        /// The size is fixed unless code assigns it. Unity reports the real window and has no
        /// public setter for these.
        /// </summary>
        public static int width = 1920;
        public static int height = 1080;

        public static bool showCursor { get; set; } = true;

        public static bool lockCursor { get; set; }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Error.WriteLine(message);
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal IEnumerator routine;
        internal MonoBehaviour owner;
        internal float resumeAt;
        internal int resumeFrame;
        internal bool done;
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        /// <summary>
        /// The types are dropped, so this attribute has no effect. In Unity, adding the component
        /// also adds the required ones.
        /// </summary>
        public RequireComponent(Type requiredComponent)
        {
        }

        public RequireComponent(Type requiredComponent, Type requiredComponent2)
        {
        }
    }

    public abstract class PropertyAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class MultilineAttribute : PropertyAttribute
    {
    }
}
