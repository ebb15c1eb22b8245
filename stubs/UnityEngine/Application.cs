// The engine's plain stand-in (not Unity's code): application, settings, resources, sound, camera and device.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum RuntimePlatform { WindowsEditor, Android }
    public enum SystemLanguage { English, Russian }

    public static class Application
    {
        public static string loadedLevelName { get; internal set; } = "";
        public static bool isLoadingLevel { get { return Host.levelToLoad >= 0; } }
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.WindowsEditor;
        public static bool isEditor { get; set; } = true;
        /// <summary>
        /// Any UI language but Russian reads as English in this stub, unlike Unity, which reports
        /// many more languages.
        /// </summary>
        public static SystemLanguage systemLanguage { get; set; } =
            CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "ru" ? SystemLanguage.Russian : SystemLanguage.English;

        public static void LoadLevel(int index)
        {
            if (index >= 0 && index < Host.Levels.Length) Host.levelToLoad = index;
            else Debug.Log("Level " + index + " is not in the build list");
        }

        public static void LoadLevel(string name) { LoadLevel(Array.IndexOf(Host.Levels, name)); }

        public static void Quit() { Host.QuitAsked = true; }
    }

    /// <summary>Kept in memory; Save writes them to PlayerPrefs.txt beside the program, a key=value a line.</summary>
    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, int> values = new Dictionary<string, int>();
        static readonly string file = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
        public static int GetInt(string key, int defaultValue = 0) { return values.TryGetValue(key, out int v) ? v : defaultValue; }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static void Save() { File.WriteAllLines(file, values.Select(p => p.Key + "=" + p.Value)); }

        /// <summary>Adds the values last saved, if any.</summary>
        internal static void Load()
        {
            if (!File.Exists(file)) return;
            foreach (string[] pair in File.ReadAllLines(file).Select(line => line.Split('='))) values[pair[0]] = int.Parse(pair[1]);
        }
    }

    public class AudioClip : Object
    {
        public float length { get; internal set; }
    }

    public static class Resources
    {
        /// <summary>One asset per file in Resources/path beside the program; a .wav file gives an AudioClip.</summary>
        public static Object[] LoadAll(string path)
        {
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            if (!Directory.Exists(dir)) return new Object[0];
            return Directory.GetFiles(dir).OrderBy(f => f, StringComparer.Ordinal).Select(Load).ToArray();
        }

        static Object Load(string file)
        {
            string name = Path.GetFileNameWithoutExtension(file);
            if (!file.EndsWith(".wav", StringComparison.OrdinalIgnoreCase)) return new Object { name = name };
            byte[] data = File.ReadAllBytes(file);
            int byteRate = 1;
            float length = 0;
            for (int at = 12; at + 8 <= data.Length; at += 8 + BitConverter.ToInt32(data, at + 4))
            {
                string chunk = System.Text.Encoding.ASCII.GetString(data, at, 4);
                if (chunk == "fmt ") byteRate = BitConverter.ToInt32(data, at + 16);
                if (chunk == "data") length = BitConverter.ToInt32(data, at + 4) / (float)byteRate;
            }
            return new AudioClip { name = name, length = length };
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        float played = -1;
        internal bool oneShot;

        public bool isPlaying { get { return played >= 0; } }

        public void Play()
        {
            if (clip != null && enabled) played = 0;
        }

        public void Stop() { played = -1; }

        internal void Advance(float dt)
        {
            if (played < 0) return;
            played += dt;
            if (played < clip.length) return;
            if (loop) played = 0;
            else
            {
                played = -1;
                if (oneShot) Host.Destroy(gameObject);
            }
        }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
        {
            GameObject go = new GameObject("One shot audio");
            go.transform.position = position;
            AudioSource source = go.AddComponent<AudioSource>();
            source.clip = clip;
            source.oneShot = true;
            source.Play();
        }
    }

    public class Camera : Behaviour
    {
        /// <summary>The Camera on the object tagged MainCamera.</summary>
        public static Camera mainCamera
        {
            get
            {
                // Takes the first object tagged MainCamera even if its camera is disabled, unlike
                // Unity, whose main camera is the first enabled one with that tag.
                GameObject go = GameObject.FindGameObjectsWithTag("MainCamera").FirstOrDefault();
                return go == null ? null : go.GetComponent<Camera>();
            }
        }
    }

    public static class Debug
    {
        /// <summary>
        /// Writes to standard error in this stub, unlike Unity, which writes to its console and log
        /// file.
        /// </summary>
        public static void Log(object message) { Console.Error.WriteLine(message); }
    }

    /// <summary>The device: it counts vibrations.</summary>
    public static class iPhoneUtils
    {
        public static void Vibrate() { Host.Vibrations++; }
    }
}
