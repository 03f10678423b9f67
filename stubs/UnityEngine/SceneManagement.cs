// Stand-in for UnityEngine.SceneManagement: scenes are built by EngineHost.SceneBuilders.
namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }
    public struct Scene
    {
        public int buildIndex { get; internal set; }
        public string name { get { return "Scene" + buildIndex; } }
        public bool isLoaded { get { return true; } }
    }
    public static class SceneManager
    {
        public static Scene GetActiveScene() { return new Scene { buildIndex = EngineHost.sceneIndex }; }
        public static void LoadScene(int sceneBuildIndex) { EngineHost.QueueScene(sceneBuildIndex); }
        /// <summary>
        /// Only names made of Scene followed by a number work here and others throw, unlike Unity,
        /// which loads by scene name.
        /// </summary>
        public static void LoadScene(string sceneName) { LoadScene(int.Parse(sceneName.Substring(5))); }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { return EngineHost.QueueScene(sceneBuildIndex); }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode) { return EngineHost.QueueScene(sceneBuildIndex); }
    }
}
