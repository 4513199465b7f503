// Stand-in for UnityEngine.Application, RuntimePlatform and NetworkReachability: an Android player with a network; the data folder can be set by GAME_DATA_DIR.
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        WindowsEditor = 7, IPhonePlayer = 8, Android = 11
    }

    public enum NetworkReachability { NotReachable = 0, ReachableViaLocalAreaNetwork = 2 }

    public static class Application
    {
        static string s_dataPath;

        /// <summary>
        /// Always Android and always reachable here, whatever the host; Unity reports the actual
        /// platform and network state.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
        public static int targetFrameRate { get; set; } = -1;
        public static string identifier { get { return "game"; } }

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

        /// <summary>
        /// Only logs here; Unity opens the link.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }

        public static int loadedLevel { get { return SceneManagement.SceneManager.GetActiveScene().buildIndex; } }
        public static void LoadLevel(int index) { SceneManagement.SceneManager.LoadScene(index); }
    }
}
