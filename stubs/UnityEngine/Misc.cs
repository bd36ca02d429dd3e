// Stand-in for the Unity engine: Application, Screen, Time, Random, Debug, QualitySettings, WWW,
// the script attributes, UnityAction, and the namespaces src/ imports.
using System;
using System.IO;

// src imports these namespaces without using a member of them; a namespace needs a type to be seen.
namespace UnityEngine.UI { internal static class NamespaceMarker { } }
namespace UnityEngine.SceneManagement { internal static class NamespaceMarker { } }
namespace UnityEngine.EventSystems { internal static class NamespaceMarker { } }

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
}

namespace UnityEngine
{
    public enum RuntimePlatform { IPhonePlayer = 8, Android = 11 }

    public enum SystemLanguage
    {
        Arabic = 1, English = 10, French = 14, German = 15, Indonesian = 20, Japanese = 22, Korean = 23, Polish = 27,
        Portuguese = 28, Russian = 30, Spanish = 34, Vietnamese = 39, ChineseSimplified = 40, ChineseTraditional = 41
    }

    public static class Application
    {
        internal static string dataFolder;
        public static string persistentDataPath => dataFolder ??= Path.Combine(AppContext.BaseDirectory, "PersistentData");
        /// <summary>
        /// Always Android and English here, whatever the host; Unity reports the device's real
        /// platform and language.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static SystemLanguage systemLanguage => SystemLanguage.English;
        public static string version => "1.0";
        public static int targetFrameRate { get; set; } = -1;
        public static void OpenURL(string url) => EngineHost.OpenedUrls.Add(url);
        public static void Quit() => EngineHost.QuitRequested = true;
    }

    public enum ScreenOrientation { Portrait = 1, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5 }

    public struct Resolution
    {
        public int width, height;
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1280 by 720 in this stub; Unity reports the current screen or window size.
        /// </summary>
        public static int width => 1280;
        public static int height => 720;
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
        public static Resolution currentResolution => new Resolution { width = width, height = height };
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static int frameCount { get; internal set; }
        public static float timeScale { get; set; } = 1f;
        internal const float fixedDeltaTime = 0.02f;
        internal static void Reset()
        {
            deltaTime = 0f;
            frameCount = 0;
            timeScale = 1f;
        }
    }

    public static class Random
    {
        static readonly System.Random rng = new System.Random();
        /// <summary>
        /// NextDouble stays below 1, so max is never returned here, while Unity's float Range
        /// includes max.
        /// </summary>
        public static float Range(float min, float max) => min + (max - min) * (float)rng.NextDouble();
    }

    public static class Debug
    {
        /// <summary>
        /// Log and LogError print, to standard error, only when UNITY_STUB_LOG is set, but
        /// LogException always prints; Unity logs all three.
        /// </summary>
        static bool On => !string.IsNullOrEmpty(Environment.GetEnvironmentVariable("UNITY_STUB_LOG"));
        static void Write(string kind, object message) { if (On) Console.Error.WriteLine(kind + message); }
        public static void Log(object message) => Write("", message);
        public static void LogError(object message) => Write("Error: ", message);
        public static void LogException(Exception exception) => Console.Error.WriteLine("Exception: " + exception);
    }

    public enum ShadowQuality { Disable = 0, All = 2 }

    public static class QualitySettings
    {
        public static int antiAliasing { get; set; }
        public static ShadowQuality shadows { get; set; } = ShadowQuality.All;
        public static int vSyncCount { get; set; } = 1;
    }

    public static class WWW
    {
        public static string EscapeURL(string s) => System.Web.HttpUtility.UrlEncode(s, System.Text.Encoding.UTF8);
    }

    // Script attribute (honoured by AddComponent).
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }
}
