// Stand-in for the Unity engine: Application (a desktop platform; the paths are folders of the run,
// under the folder of the assembly), scene loads by name, Quit, OpenURL (logged only).
using System;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        static string Folder(string name)
        {
            string path = Path.Combine(AppContext.BaseDirectory, name);
            Directory.CreateDirectory(path);
            return path;
        }

        /// <summary>The folder of the game's own data ("Data" beside the assembly).</summary>
        public static string dataPath { get { return Folder("Data"); } }

        /// <summary>The folder kept between runs: $GAME_PERSISTENT_PATH when set, else "persistent" beside the assembly.</summary>
        public static string persistentDataPath
        {
            get
            {
                string env = Environment.GetEnvironmentVariable("GAME_PERSISTENT_PATH");
                if (string.IsNullOrEmpty(env)) return Folder("persistent");
                Directory.CreateDirectory(env);
                return Path.GetFullPath(env);
            }
        }

        public static RuntimePlatform platform
        {
            get
            {
                if (OperatingSystem.IsWindows()) return RuntimePlatform.WindowsPlayer;
                if (OperatingSystem.IsMacOS()) return RuntimePlatform.OSXPlayer;
                return RuntimePlatform.LinuxPlayer;
            }
        }

        /// <summary>The language of the user's culture: Chinese (simplified or traditional), else Unknown.</summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                CultureInfo c = CultureInfo.CurrentUICulture;
                if (c.TwoLetterISOLanguageName == "zh")
                {
                    if (c.Name.Contains("Hant") || c.Name.EndsWith("TW") || c.Name.EndsWith("HK")) return SystemLanguage.ChineseTraditional;
                    return SystemLanguage.ChineseSimplified;
                }
                return SystemLanguage.Unknown;
            }
        }

        public static bool isPlaying { get { return true; } }
        public static int targetFrameRate { get; set; }
        public static bool runInBackground { get; set; }

        public static AsyncOperation LoadLevelAsync(string levelName) { return EngineLoop.QueueSceneLoad(levelName); }

        /// <summary>Sends OnApplicationQuit to the running behaviours and sets EngineLoop.QuitRequested.</summary>
        public static void Quit() { EngineLoop.Quit(); }

        public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }
    }

    public enum RuntimePlatform
    {
        OSXPlayer = 1,
        WindowsPlayer = 2,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
    }

    public enum SystemLanguage
    {
        Chinese = 6,
        ChineseSimplified = 40, ChineseTraditional, Unknown,
    }

    public static class Screen
    {
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
        public static int sleepTimeout { get; set; }
        public static ScreenOrientation orientation { get; set; }
        public static bool autorotateToLandscapeLeft { get; set; }
        public static bool autorotateToLandscapeRight { get; set; }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public enum ScreenOrientation
    {
        LandscapeLeft = 3,
    }

    public static class SystemInfo
    {
        /// <summary>A number of this machine, kept in the persistent folder so that it stays the same between runs.</summary>
        public static string deviceUniqueIdentifier
        {
            get
            {
                string file = Path.Combine(Application.persistentDataPath, "device-id.txt");
                if (!File.Exists(file)) File.WriteAllText(file, Guid.NewGuid().ToString("N"));
                return File.ReadAllText(file).Trim();
            }
        }
    }
}
