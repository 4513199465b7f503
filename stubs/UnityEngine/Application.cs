// Stand-in for UnityEngine.Application, RuntimePlatform and NetworkReachability: an Android player with a network; the data folder can be set by GAME_DATA_DIR.
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16
    }

    public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }

    public static class Application
    {
        static string s_dataPath;

        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static bool isMobilePlatform { get { return true; } }
        public static bool isEditor { get { return false; } }
        public static bool isPlaying { get { return true; } }
        public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }
        public static string version { get { return "1.0"; } }
        public static string identifier { get { return "game"; } }
        public static string productName { get { return "game"; } }
        public static string dataPath { get { return AppContext.BaseDirectory; } }
        public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }

        // GAME_DATA_DIR, or a "GameData" folder beside the build output
        public static string persistentDataPath
        {
            get
            {
                if (s_dataPath == null)
                {
                    string env = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                    string dir = string.IsNullOrEmpty(env)
                        ? Path.Combine(Path.GetDirectoryName(AppContext.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar)), "GameData")
                        : env;
                    Directory.CreateDirectory(dir);
                    s_dataPath = Path.GetFullPath(dir);
                }
                return s_dataPath;
            }
        }
        public static string temporaryCachePath { get { return Path.Combine(persistentDataPath, "Cache"); } }

        public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }

        public static bool isQuitting { get; private set; }
        public static void Quit()
        {
            Debug.Log("Application.Quit");
            if (isQuitting) return;
            isQuitting = true;
            FrameLoop.SendToAll("OnApplicationQuit", null);
        }

        public static int loadedLevel { get { return SceneManagement.SceneManager.GetActiveScene().buildIndex; } }
        public static string loadedLevelName { get { return SceneManagement.SceneManager.GetActiveScene().name; } }
        public static void LoadLevel(int index) { SceneManagement.SceneManager.LoadScene(index); }
        public static void LoadLevel(string name) { SceneManagement.SceneManager.LoadScene(name); }
    }
}
