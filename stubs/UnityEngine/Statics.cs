// Stand-in for the Unity engine (not Unity): Time, Application, Screen, SystemInfo, Debug, attributes, plain assets.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        /// <summary>
        /// These three return deltaTime and time here, unlike Unity, where unscaledDeltaTime
        /// ignores timeScale, smoothDeltaTime is averaged and realtimeSinceStartup counts real
        /// time.
        /// </summary>
        public static float smoothDeltaTime { get { return deltaTime; } }
        public static float unscaledDeltaTime { get { return deltaTime; } }
        public static float realtimeSinceStartup { get { return time; } }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static int frameCount { get; internal set; }
    }

    public static class Application
    {
        /// <summary>
        /// A writable field fixed at 1.0 here, unlike Unity, where version is a read-only property
        /// taken from the build settings.
        /// </summary>
        public static string version = "1.0";
        public static string productName = "Client";
        public static bool runInBackground;
        public static bool isPlaying { get { return true; } }
        public static string persistentDataPath = Path.Combine(Path.GetTempPath(), "ClientData");
        public static string dataPath = Directory.GetCurrentDirectory();
        public static void Quit() { Host.Quit(); }
    }

    public static class Screen
    {
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier { get; set; } = MakeId();
        static string MakeId()
        {
            var env = Environment.GetEnvironmentVariable("DEVICE_ID");
            if (!string.IsNullOrEmpty(env)) return env;
            var h = System.Security.Cryptography.SHA1.HashData(System.Text.Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName));
            return Convert.ToHexString(h).ToLowerInvariant();
        }
    }

    public static class Debug
    {
        // Every log line goes here; the Player sends it to a file, tests may capture it.
        public static Action<string> Sink = s => Console.Error.WriteLine(s);

        static void Write(string s) { Sink?.Invoke(s); }
        public static void Log(object message) { Write(message?.ToString() ?? "Null"); }
        public static void Log(object message, Object context) { Log(message); }
        public static void LogWarning(object message) { Write("Warning: " + message); }
        public static void LogWarning(object message, Object context) { LogWarning(message); }
        public static void LogError(object message) { Write("Error: " + message); }
        public static void LogError(object message, Object context) { LogError(message); }
        public static void LogException(Exception e) { Write("Exception: " + e); }
        public static void LogException(Exception e, Object context) { LogException(e); }
    }

    // Inspector attributes: no effect here. HideInInspector/SerializeField allow any target.
    public class PropertyAttribute : Attribute { }
    public sealed class HeaderAttribute : PropertyAttribute { public HeaderAttribute(string header) { } }
    public sealed class SpaceAttribute : PropertyAttribute { public SpaceAttribute() { } public SpaceAttribute(float height) { } }
    public sealed class HideInInspector : Attribute { }
    public sealed class SerializeField : Attribute { }

    // Art is a blank placeholder with a name.
    public class Sprite : Object
    {
        public Sprite() { }
        public Sprite(string name) { this.name = name; }
        public static Sprite Blank(string name) { return new Sprite(name); }
    }

    public class AudioClip : Object
    {
        public float length;
        public AudioClip() { }
        public AudioClip(string name, float length = 1f) { this.name = name; this.length = length; }
        public static AudioClip Blank(string name) { return new AudioClip(name); }
    }

    public class AssetBundle : Object { }

    public class ParticleSystem : Component
    {
        [NonSerialized] public bool isPlaying;
        [NonSerialized] public int playCount;
        public void Play() { isPlaying = true; playCount++; }
        public void Stop() { isPlaying = false; }
        /// <summary>
        /// Empty here, unlike Unity, where Clear removes the particles already emitted.
        /// </summary>
        public void Clear() { }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool mute;
        public bool loop;
        public float volume = 1f;
        [NonSerialized] public bool isPlaying;
        // What it was told to play, in order (Play adds clip, PlayOneShot adds its clip).
        [NonSerialized] public List<AudioClip> played = new List<AudioClip>();
        public void Play() { isPlaying = clip != null; if (clip != null) played.Add(clip); }
        public void Stop() { isPlaying = false; }
        public void Pause() { isPlaying = false; }
        public void PlayOneShot(AudioClip c) { if (c != null) played.Add(c); }
        public void PlayOneShot(AudioClip c, float volumeScale) { PlayOneShot(c); }
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool interactable = true;
        public bool blocksRaycasts = true;
    }
}
