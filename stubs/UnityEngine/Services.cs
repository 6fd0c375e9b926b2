// Stand-in for the game engine's services (Time, Screen, Input, Debug, PlayerPrefs, Application,
// Resources, GUI/GUILayout, the script attributes): the engine is not here, so time comes from the
// host's frame clock, preferences persist to a file in the data folder, the data folder comes from
// the BRAINGAME_DATA setting, resources come from the host's prefabs and Assets/Resources, and
// OnGUI controls are listed for the host, which presses them by their text.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static float timeScale = 1f;
        public static int frameCount { get; private set; }

        internal static void Advance(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            deltaTime = dt * timeScale;
            time += deltaTime;
            realtimeSinceStartup += dt;
        }
        internal static void Reset() { deltaTime = unscaledDeltaTime = time = realtimeSinceStartup = 0; timeScale = 1; frameCount = 0; }
    }

    public static class Screen
    {
        public static int width = 1024;
        public static int height = 768;
        public static int sleepTimeout;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public struct Touch { }

    public static class Input
    {
        /// <summary>The touches of this frame; the host adds one with its touch command.</summary>
        public static Touch[] touches = new Touch[0];
        internal static void Clear() { touches = new Touch[0]; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
        public static void LogException(Exception e) { Console.WriteLine("Exception: " + e); }
    }

    /// <summary>Preferences kept in prefs.json under the data folder.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, JsonElement> values;
        static string loadedFrom;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "prefs.json"); } }

        static Dictionary<string, JsonElement> Values
        {
            get
            {
                if (values == null || loadedFrom != FilePath)
                {
                    loadedFrom = FilePath;
                    values = File.Exists(loadedFrom)
                        ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(loadedFrom))
                        : new Dictionary<string, JsonElement>();
                }
                return values;
            }
        }

        internal static void Reload() { values = null; }

        static void Set(string key, object value)
        {
            Values[key] = JsonSerializer.SerializeToElement(value);
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            // Each Set rewrites the whole file at once, whereas Unity keeps changes in memory and
            // writes them to disk on PlayerPrefs.Save or when the application quits.
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
        }

        public static void SetString(string key, string value) { Set(key, value); }
        public static void SetInt(string key, int value) { Set(key, value); }
        public static string GetString(string key)
        {
            return Values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.String ? e.GetString() : "";
        }
        public static int GetInt(string key)
        {
            return Values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.Number ? (int)e.GetDouble() : 0;
        }
    }

    public enum RuntimePlatform { IPhonePlayer, Android, LinuxPlayer }

    public static class Application
    {
        /// <summary>The data folder: BRAINGAME_DATA, else ~/.braingame.</summary>
        public static string persistentDataPath
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("BRAINGAME_DATA");
                if (string.IsNullOrEmpty(dir)) dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".braingame");
                return dir;
            }
        }
        /// <summary>
        /// Returns the same folder as persistentDataPath, unlike Unity, where dataPath is the
        /// game's own data folder.
        /// </summary>
        public static string dataPath { get { return persistentDataPath; } }
        public static bool isEditor { get { return false; } }
        /// <summary>
        /// Fixed at LinuxPlayer whatever the host, unlike Unity, which reports the platform it
        /// actually runs on.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static string loadedLevelName { get { return Engine.LoadedLevel; } }
        public static void LoadLevel(string name) { Engine.LoadLevel(name); }
        public static void Quit() { Engine.QuitRequested = true; Console.WriteLine("Application.Quit"); }
        /// <summary>
        /// Only prints the address, whereas Unity opens it in the system browser.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine("OpenURL " + url); }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public static class Resources
    {
        /// <summary>The folder holding Assets/Resources (copied beside the program).</summary>
        static readonly string folder = Path.Combine(AppContext.BaseDirectory, "Resources");

        /// <summary>A prefab the host registered under that path, else a text file of the Resources folder.</summary>
        public static Object Load(string path)
        {
            Object prefab = Engine.Prefab(path);
            if (prefab != null) return prefab;
            // Only .txt files are found here, whereas Unity's Resources.Load also finds other text
            // extensions and every other asset type.
            string file = Path.Combine(folder, path + ".txt");
            if (File.Exists(file)) return new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) };
            return null;
        }
        public static Object Load(string path, Type type)
        {
            Object o = Load(path);
            return type.IsInstanceOfType(o) ? o : null;
        }
        /// <summary>
        /// Does nothing, unlike Unity, which unloads unreferenced assets and returns an
        /// AsyncOperation.
        /// </summary>
        public static void UnloadUnusedAssets() { }
    }

    public static class GUI
    {
        /// <summary>The labels and buttons the last frame's OnGUI drew.</summary>
        public static List<string> LastFrame = new List<string>();
        static List<string> current = new List<string>();
        static readonly HashSet<string> pressed = new HashSet<string>();
        static readonly HashSet<string> pressing = new HashSet<string>();

        /// <summary>The host presses the control with that text; it answers true on the next frame.</summary>
        public static void Press(string text) { lock (pressed) pressed.Add(text); }

        internal static void BeginFrame()
        {
            current = new List<string>();
            pressing.Clear();
            lock (pressed) { pressing.UnionWith(pressed); pressed.Clear(); }
        }
        internal static void EndFrame() { LastFrame = current; }
        internal static void Reset() { LastFrame = new List<string>(); current = new List<string>(); lock (pressed) pressed.Clear(); pressing.Clear(); }

        internal static bool Clicked(string kind, string text)
        {
            current.Add(kind + " " + text);
            return pressing.Remove(text);
        }

        public static void Label(Rect position, string text) { current.Add("label " + text); }
    }

    public static class GUILayout
    {
        public static void Label(string text) { GUI.Label(new Rect(), text); }
        public static bool Button(string text) { return GUI.Clicked("button", text); }
        public static bool Toggle(bool value, string text) { return GUI.Clicked("toggle", text) ? !value : value; }
        public static void Space(float pixels) { }
        public static void BeginHorizontal() { }
        public static void EndHorizontal() { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }
}
