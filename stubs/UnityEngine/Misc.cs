// Stand-in for the Unity engine's services: Time, Input, Application, PlayerPrefs, Debug, QualitySettings, AudioSource, CanvasGroup, attributes (UnityEngine).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using StubEngine;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get { return Engine.inFixed ? 0.02f : (float)Engine.dt; } }
        /// <summary>
        /// Fixed at 0.02 with no setter; in Unity 0.02 is only the default and the step can be
        /// changed.
        /// </summary>
        public static float fixedDeltaTime { get { return 0.02f; } }
        public static float timeScale { get { return Engine.timeScale; } set { Engine.timeScale = value; } }
        public static float realtimeSinceStartup { get { return (float)Engine.real; } }
    }

    public enum KeyCode { Escape = 27 }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) { return Engine.keysDown.Contains(key); }
    }

    public static class Application
    {
        public static string loadedLevelName { get { return Engine.levelName; } }
        public static int loadedLevel { get { return Engine.levelIndex; } }
        public static void LoadLevel(int index)
        {
            if (index < 0 || index >= Engine.scenes.Count) Debug.Log("Level '" + index + "' couldn't be loaded because it has not been added to the build settings.");
            else Engine.RequestLoad(index);
        }
        public static void LoadLevel(string name)
        {
            int i = Engine.scenes.FindIndex(s => s.Key == name);
            if (i < 0) Debug.Log("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
            else Engine.RequestLoad(i);
        }
        /// <summary>
        /// Only prints a line and the program keeps running, unlike a Unity player build, which
        /// exits.
        /// </summary>
        public static void Quit() { Engine.Print("app: quit"); }
        /// <summary>
        /// Unity derives this path per platform from the company and product names; here it is a
        /// fixed folder under the user's local application data, or under the temp folder when that
        /// path is empty.
        /// </summary>
        public static string persistentDataPath
        {
            get
            {
                string b = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                return Path.Combine(string.IsNullOrEmpty(b) ? Path.GetTempPath() : b, "DriftRacing");
            }
        }
    }

    // Kept in a text file, one "type<TAB>key<TAB>value" line per key, rewritten on every change.
    public static class PlayerPrefs
    {
        static Dictionary<string, object> data;
        static string file;

        internal static void Open(string path)
        {
            file = path ?? Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
            data = new Dictionary<string, object>();
            if (!File.Exists(file)) return;
            foreach (string line in File.ReadAllLines(file))
            {
                string[] p = line.Split('\t');
                if (p.Length != 3) continue;
                string v = Unescape(p[2]);
                data[Unescape(p[1])] = p[0] == "i" ? int.Parse(v, CultureInfo.InvariantCulture) : p[0] == "f" ? float.Parse(v, CultureInfo.InvariantCulture) : (object)v;
            }
        }
        static Dictionary<string, object> D { get { if (data == null) Open(null); return data; } }
        static void Set(string key, object value) { D[key] = value; Save(); }

        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value); }
        public static int GetInt(string key, int defaultValue = 0) { object v; return D.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
        public static float GetFloat(string key, float defaultValue = 0) { object v; return D.TryGetValue(key, out v) && v is float ? (float)v : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { object v; return D.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }
        public static bool HasKey(string key) { return D.ContainsKey(key); }
        public static void Save()
        {
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, object> kv in D)
                lines.Add((kv.Value is int ? "i" : kv.Value is float ? "f" : "s") + "\t" + Escape(kv.Key) + "\t" + Escape(Convert.ToString(kv.Value, CultureInfo.InvariantCulture)));
            string dir = Path.GetDirectoryName(Path.GetFullPath(file));
            Directory.CreateDirectory(dir);
            File.WriteAllLines(file, lines);
        }
        static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
        static string Unescape(string s)
        {
            StringBuilder b = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c == '\\' && i + 1 < s.Length) { c = s[++i]; c = c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c; }
                b.Append(c);
            }
            return b.ToString();
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Engine.Print("log: " + (message == null ? "Null" : message.ToString())); }
    }

    public static class QualitySettings
    {
        /// <summary>
        /// Only prints the index; no setting changes and applyExpensiveChanges is ignored, unlike
        /// Unity, which switches to that quality level.
        /// </summary>
        public static void SetQualityLevel(int index, bool applyExpensiveChanges)
        {
            Engine.Print("quality: " + index);
        }
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1;
        bool muted, playing;
        public bool mute
        {
            get { return muted; }
            set { if (muted != value) { muted = value; Engine.Print((value ? "sound muted: " : "sound unmuted: ") + gameObject.name); } }
        }
        // As in Unity, a disabled source or one on an inactive object does not play.
        public void Play()
        {
            if (!isActiveAndEnabled) return;
            playing = true;
            Engine.Print("sound: " + gameObject.name);
        }
        public void Stop()
        {
            if (!playing) return;
            playing = false;
            Engine.Print("sound stopped: " + gameObject.name);
        }
    }

    public sealed class CanvasGroup : Component
    {
        public float alpha = 1;
    }

    public struct LayerMask
    {
        public int value;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }
}
