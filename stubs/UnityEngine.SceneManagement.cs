// Stand-in for Unity's scene loading (namespace UnityEngine.SceneManagement). Scene files are not
// written: the host registers each scene's name, build index and a method that builds its objects.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
        public int buildIndex;
    }

    public static class SceneManager
    {
        static readonly Dictionary<string, (int buildIndex, Action build)> scenes = new Dictionary<string, (int, Action)>();
        static Scene active;
        static string pending;
        static AsyncOperation loading;

        /// <summary>
        /// Adds a scene to the build, as Unity's build settings do.
        /// </summary>
        public static void AddScene(string name, int buildIndex, Action build)
        {
            scenes[name] = (buildIndex, build);
        }

        public static Scene GetActiveScene() => active;

        /// <summary>
        /// The scene changes at the start of the next frame.
        /// </summary>
        public static void LoadScene(string name)
        {
            if (InBuild(name)) pending = name;
        }

        /// <summary>
        /// The load takes a few frames, reporting progress, then changes the scene as LoadScene does.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(string name)
        {
            if (!InBuild(name)) return null;
            loading = new AsyncOperation { scene = name };
            return loading;
        }

        static bool InBuild(string name)
        {
            if (scenes.ContainsKey(name)) return true;
            Debug.Log("Scene '" + name + "' couldn't be loaded because it is not in the build");
            return false;
        }

        internal static void LoadPending()
        {
            if (loading != null)
            {
                if (loading.progress < 0.9f)
                {
                    loading.progress = Math.Min(0.9f, loading.progress + 0.45f);
                }
                else
                {
                    loading.progress = 1f;
                    loading.isDone = true;
                    pending = loading.scene;
                    loading = null;
                }
            }
            if (pending == null) return;

            string name = pending;
            pending = null;
            Console.WriteLine("[scene] " + name);
            GameObject.UnloadScene();
            active = new Scene { name = name, buildIndex = scenes[name].buildIndex };
            scenes[name].build();
        }
    }
}
