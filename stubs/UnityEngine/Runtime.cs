// Stand-in for Unity's runtime statics (Time, Input, Application, Screen, Debug, GUI),
// coroutine yield instructions and UnityEngine.SceneManagement. The host (UnityHost.Engine)
// advances time, sets the input and delivers application messages.
using System;
using System.IO;
using UnityHost;

namespace UnityEngine
{
    public static class Time
    {
        internal const float FrameTime = 1f / 60f;
        static float scale = 1f;

        /// <summary>
        /// Every frame is exactly 1/60 s times timeScale, unlike Unity, which measures the real
        /// frame length.
        /// </summary>
        public static float deltaTime { get { return FrameTime * scale; } }
        public static float time { get; internal set; }

        public static float timeScale
        {
            get { return scale; }
            set { scale = Math.Max(0f, value); }
        }
    }

    public enum KeyCode { None = 0, Escape = 27 }

    public static class Input
    {
        internal static bool mouseDown, mouseUp, escapeUp;

        /// <summary>
        /// Only button 0 and Escape ever report true, where Unity answers for every button and key.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }
        public static bool GetKeyUp(KeyCode key) { return key == KeyCode.Escape && escapeUp; }
    }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English,
        Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian,
        Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian,
        Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified,
        ChineseTraditional, Unknown
    }

    public static class Application
    {
        static string data, persistent;

        /// <summary>
        /// Kept but unused here: the frame length stays fixed.
        /// </summary>
        public static int targetFrameRate { get; set; }

        // src/Assets of this checkout, or the folder UNITY_DATA_PATH names.
        public static string dataPath
        {
            get
            {
                if (data != null) return data;
                data = Environment.GetEnvironmentVariable("UNITY_DATA_PATH");
                for (DirectoryInfo d = new DirectoryInfo(AppContext.BaseDirectory); data == null && d != null; d = d.Parent)
                    if (Directory.Exists(Path.Combine(d.FullName, "src", "Assets"))) data = Path.Combine(d.FullName, "src", "Assets");
                return data;
            }
        }

        // The folder UNITY_PERSISTENT_DATA_PATH names, so that runs and tests keep their data apart.
        public static string persistentDataPath
        {
            get
            {
                if (persistent != null) return persistent;
                persistent = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(persistent))
                    persistent = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Program");
                Directory.CreateDirectory(persistent);
                return persistent;
            }
        }

        // UNITY_SYSTEM_LANGUAGE names the device's language (English when unset).
        public static SystemLanguage systemLanguage
        {
            get
            {
                SystemLanguage language;
                return Enum.TryParse(Environment.GetEnvironmentVariable("UNITY_SYSTEM_LANGUAGE"), true, out language) ? language : SystemLanguage.English;
            }
        }

        public static void OpenURL(string url)
        {
            Engine.Print("open url: " + url);
        }

        public static void Quit()
        {
            Engine.quitRequested = true;
        }

        public static void CancelQuit()
        {
            Engine.quitRequested = false;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed 720 by 1280 portrait screen, unlike Unity, which reports the device's size.
        /// </summary>
        public static int width { get { return 720; } }
        public static int height { get { return 1280; } }
    }

    public static class Debug
    {
        public static void Log(object message) { Engine.Print(message == null ? "Null" : message.ToString()); }
        public static void LogWarning(object message) { Engine.Print("warning: " + message); }
        public static void LogError(object message) { Engine.Print("error: " + message); }
    }

    public enum TextAnchor { UpperLeft }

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
        // There is no screen to draw on.
        public static void Label(Rect position, string text, GUIStyle style)
        {
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal bool done;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        static string active = "Gameplay";

        public static Scene GetActiveScene()
        {
            return new Scene { name = active };
        }

        // The start holds one scene: loading a scene by name makes it the active one and
        // tells the objects that survive it, as Unity does with OnLevelWasLoaded.
        public static void LoadScene(string sceneName)
        {
            active = sceneName;
            Engine.Broadcast("OnLevelWasLoaded");
        }
    }
}
