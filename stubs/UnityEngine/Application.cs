// Stand-in for Unity's Application, Screen, Time, Input, Debug and Camera, on the stand-in player's clock (30 frames per simulated second).
using System;
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// The device is fixed to a 720x1280 portrait Android screen at 320 dpi, and Time is driven by
    /// the player's frames. Advance adds a thirtieth of a second per frame, scaled by timeScale for
    /// time and deltaTime. Debug calls go through Application.Log, which passes the line to
    /// Player.Print before raising logMessageReceived. Input reports a left-button press set by
    /// Press until EndFrame.
    /// </summary>
    public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer, WebGLPlayer }
    public enum ThreadPriority { Low, BelowNormal, Normal, High }
    public enum LogType { Error, Assert, Warning, Log, Exception }
    public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation, Landscape = 3 }
    public enum SystemLanguage { Chinese, English, French, German, Japanese, Korean, Russian, Spanish, ChineseSimplified, ChineseTraditional, Unknown }

    public static class Application
    {
        public delegate void LogCallback(string Condition, string StackTrace, LogType Type);
        public static event LogCallback logMessageReceived;
        public static int targetFrameRate;
        public static ThreadPriority backgroundLoadingPriority;
        public static bool runInBackground;
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }

        /// <summary>GAME_DATA_DIR points it elsewhere (tests use a fresh folder each).</summary>
        public static string persistentDataPath
        {
            get
            {
                string Dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                if (string.IsNullOrEmpty(Dir)) Dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ExamRoom");
                Directory.CreateDirectory(Dir);
                return Dir;
            }
        }

        /// <summary>Follows LANG (zh_CN, zh_TW, ja_JP, ko_KR ...); English otherwise.</summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                string Lang = (Environment.GetEnvironmentVariable("LANG") ?? "").ToLowerInvariant();
                if (Lang.StartsWith("zh")) return Lang.Contains("tw") || Lang.Contains("hk") ? SystemLanguage.ChineseTraditional : SystemLanguage.ChineseSimplified;
                if (Lang.StartsWith("ja")) return SystemLanguage.Japanese;
                if (Lang.StartsWith("ko")) return SystemLanguage.Korean;
                if (Lang.StartsWith("fr")) return SystemLanguage.French;
                if (Lang.StartsWith("de")) return SystemLanguage.German;
                if (Lang.StartsWith("ru")) return SystemLanguage.Russian;
                if (Lang.StartsWith("es")) return SystemLanguage.Spanish;
                return SystemLanguage.English;
            }
        }

        public static void OpenURL(string Url) { Player.Print("open URL: " + Url); }

        internal static void Log(string Message, string StackTrace, LogType Type)
        {
            Player.Print(Type.ToString().ToLowerInvariant() + ": " + Message);
            var Handlers = logMessageReceived;
            if (Handlers != null) Handlers(Message, StackTrace, Type);
        }

        internal static void ResetLog() { logMessageReceived = null; }
    }

    public static class Screen
    {
        public static int width { get { return 720; } }
        public static int height { get { return 1280; } }
        public static float dpi { get { return 320; } }
        /// <summary>
        /// Setting the orientation is ignored here and it stays Portrait, unlike Unity, which
        /// requests the new orientation on mobile.
        /// </summary>
        public static ScreenOrientation orientation { get { return ScreenOrientation.Portrait; } set { } }
    }

    public static class Time
    {
        internal const float FrameRate = 30;
        public static float timeScale = 1;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static int frameCount { get; private set; }

        internal static void Advance()
        {
            frameCount++;
            unscaledDeltaTime = 1 / FrameRate;
            deltaTime = unscaledDeltaTime * timeScale;
            unscaledTime += unscaledDeltaTime;
            time += deltaTime;
        }

        internal static void Reset()
        {
            timeScale = 1;
            deltaTime = unscaledDeltaTime = time = unscaledTime = 0;
        }
    }

    public static class Input
    {
        internal static Vector3 m_MousePosition;
        static bool m_Down;
        public static Vector3 mousePosition { get { return m_MousePosition; } }
        public static bool GetMouseButtonDown(int Button) { return Button == 0 && m_Down; }
        internal static void Press(Vector2 Point) { m_MousePosition = Point; m_Down = true; }
        internal static void EndFrame() { m_Down = false; }
    }

    public static class Debug
    {
        public static void Log(object Message) { Application.Log(Convert.ToString(Message), Environment.StackTrace, LogType.Log); }
        public static void LogWarning(object Message) { Application.Log(Convert.ToString(Message), Environment.StackTrace, LogType.Warning); }
        public static void LogError(object Message) { Application.Log(Convert.ToString(Message), Environment.StackTrace, LogType.Error); }
        public static void LogException(Exception Error) { Application.Log(Error.GetType().Name + ": " + Error.Message, Error.StackTrace ?? "", LogType.Exception); }
    }

    /// <summary>The main camera: the UI is in screen space, so its conversions are the identity.</summary>
    public class Camera : Behaviour
    {
        static Camera m_Main;
        public static Camera main { get { return m_Main != null ? m_Main : (m_Main = Object.FindObjectOfType<Camera>()); } }
        public Vector3 ScreenToWorldPoint(Vector3 Point) { return Point; }
    }

    public class AudioListener : Behaviour { }
}
