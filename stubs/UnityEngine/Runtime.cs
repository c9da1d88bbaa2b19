// A stand-in for the Unity engine: time, input, sound, the application, player prefs and the log.
// There is no sound device: each sound played is printed as a line.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>Frames are a fixed 1/60 s.</summary>
        public static float deltaTime => 1f / 60f;

        public static float time { get; internal set; }
    }

    /// <summary>The left mouse button and the pointer, fed by the host's part.</summary>
    public static class Input
    {
        private static bool itsHeld, itsWasHeld, itsDown, itsUp;

        public static Vector3 mousePosition { get; set; }

        public static void SetMouseButton(bool held) { itsHeld = held; }

        public static bool GetMouseButton(int button) => button == 0 && itsHeld;

        public static bool GetMouseButtonDown(int button) => button == 0 && itsDown;

        public static bool GetMouseButtonUp(int button) => button == 0 && itsUp;

        internal static void BeginFrame()
        {
            itsDown = itsHeld && !itsWasHeld;
            itsUp = !itsHeld && itsWasHeld;
            itsWasHeld = itsHeld;
        }

        internal static void Reset()
        {
            itsHeld = itsWasHeld = itsDown = itsUp = false;
            mousePosition = Vector3.zero;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        public static string version = "1.0";

        public static bool isEditor => false;

        /// <summary>A folder that the host's part sets; the working folder by default.</summary>
        public static string persistentDataPath = Directory.GetCurrentDirectory();

        /// <summary>Raised by Quit; the host's loop reads it and ends.</summary>
        public static bool quitRequested;

        public static void Quit() { quitRequested = true; }
    }

    /// <summary>Kept as key=value lines in PlayerPrefs.txt in Application.persistentDataPath.</summary>
    public static class PlayerPrefs
    {
        private static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

        private static Dictionary<string, string> Read()
        {
            if (!File.Exists(FilePath)) return new Dictionary<string, string>();
            return File.ReadAllLines(FilePath).Select(l => l.Split('=', 2)).Where(p => p.Length == 2).ToDictionary(p => p[0], p => p[1]);
        }

        public static int GetInt(string key, int defaultValue)
        {
            return Read().TryGetValue(key, out string theValue) && int.TryParse(theValue, out int theInt) ? theInt : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Dictionary<string, string> theValues = Read();
            theValues[key] = value.ToString();
            File.WriteAllLines(FilePath, theValues.Select(p => p.Key + "=" + p.Value));
        }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public static class AudioListener
    {
        public static float volume = 1f;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1f;

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            Debug.Log($"sound {clip.name} volume {volumeScale * volume * AudioListener.volume:F2}");
        }

        public void Play()
        {
            Debug.Log($"sound {clip.name}{(loop ? " looping" : "")} started");
        }

        public void Stop()
        {
            Debug.Log($"sound {clip.name} stopped");
        }
    }
}
