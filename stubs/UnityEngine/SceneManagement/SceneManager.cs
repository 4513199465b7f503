// Stand-in for UnityEngine.SceneManagement (SceneManager, Scene, LoadSceneMode): one scene; loading it destroys the objects not kept by DontDestroyOnLoad and raises sceneLoaded, whose listener (the host) builds the scene's objects again.
using System;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0 }

    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        static Scene s_active = new Scene { name = "Main", buildIndex = 0 };

        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        public static Scene GetActiveScene() { return s_active; }

        public static void LoadScene(int sceneBuildIndex) { Load(new Scene { name = sceneBuildIndex == 0 ? "Main" : "Scene" + sceneBuildIndex, buildIndex = sceneBuildIndex }); }
        public static void LoadScene(string sceneName) { Load(new Scene { name = sceneName, buildIndex = sceneName == "Main" ? 0 : -1 }); }

        static void Load(Scene scene)
        {
            Debug.Log("SceneManager.LoadScene: " + scene.name);
            foreach (GameObject go in GameObject.SceneObjects())
                if (go.transform.parent == null && !go.m_dontDestroyOnLoad) Object.Destroy(go);
            s_active = scene;
            FrameLoop.AfterDestroys(() => { if (sceneLoaded != null) sceneLoaded(scene, LoadSceneMode.Single); });
        }
    }
}
