// Stand-in for Unity's UnityEngine.SceneManagement, not Unity: a build list of scenes that the host fills,
// each built in code; a load happens at the end of the frame and replaces the current scene's objects.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        static readonly List<(string name, Action build)> buildList = new List<(string, Action)>();
        static Scene activeScene;
        static int next = -1;
        static AsyncOperation loading;

        /// <summary>Stand-in only: the host adds each scene of the build, in order.</summary>
        public static void AddToBuild(string name, Action build) => buildList.Add((name, build));

        public static Scene GetActiveScene() => activeScene;
        public static void LoadScene(int sceneBuildIndex) => (next, loading) = (sceneBuildIndex, null);
        public static void LoadScene(string sceneName) => LoadScene(buildList.FindIndex(s => s.name == sceneName));
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) => loading = new AsyncOperation { sceneIndex = sceneBuildIndex };

        internal static void EndOfFrame()
        {
            if (loading != null)
            {
                if (loading.progress >= 0.9f) { next = loading.sceneIndex; loading.isDone = true; loading = null; }
                else loading.progress = MathF.Min(0.9f, loading.progress + 0.3f);
            }
            if (next < 0) return;
            int index = next;
            next = -1;
            activeScene = new Scene { buildIndex = index, name = buildList[index].name };
            EngineLoop.Build(buildList[index].build);
        }
    }
}
