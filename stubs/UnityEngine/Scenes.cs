// Part of a plain stand-in for the Unity engine: scenes, scene loading and AsyncOperation.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal int scene, steps;
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal Scene(string name, int buildIndex) { this.name = name; this.buildIndex = buildIndex; }
        public string name { get; }
        public int buildIndex { get; }
    }

    public static class SceneManager
    {
        static Scene active = new Scene("", -1);
        static int pending = -1;
        static List<AsyncOperation> loading = new List<AsyncOperation>();

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        /// <summary>
        /// Before any load the active scene here has an empty name and build index -1, unlike
        /// Unity, which always has a scene loaded.
        /// </summary>
        public static Scene GetActiveScene() => active;
        public static void LoadScene(string sceneName) => LoadScene(Index(sceneName));
        public static void LoadScene(int sceneBuildIndex) { if (Valid(sceneBuildIndex)) pending = sceneBuildIndex; }
        public static AsyncOperation LoadSceneAsync(string sceneName) => LoadSceneAsync(Index(sceneName));
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            if (!Valid(sceneBuildIndex)) return null;
            var op = new AsyncOperation { scene = sceneBuildIndex };
            loading.Add(op);
            return op;
        }

        static int Index(string name) => Engine.scenes.FindIndex(s => s.name == name);
        static bool Valid(int index)
        {
            if (index >= 0 && index < Engine.scenes.Count) return true;
            Engine.Record("error", "Scene with build index " + index + " couldn't be loaded (not added to the build)");
            return false;
        }

        // End of frame: advance async loads, then perform a requested load.
        internal static void Process()
        {
            foreach (var op in loading.ToArray())
            {
                if (op.progress < 0.9f)
                {
                    op.steps++;
                    // Progress rises by 0.3 a frame and holds at 0.9, so an async load always
                    // takes the same few frames here, unlike Unity, where the time depends on the
                    // scene's content.
                    op.progress = op.steps >= 3 ? 0.9f : op.steps * 0.3f;
                }
                else if (op.allowSceneActivation)
                {
                    loading.Remove(op);
                    Load(op.scene);
                    op.progress = 1f;
                    op.isDone = true;
                }
            }
            if (pending >= 0)
            {
                int index = pending;
                pending = -1;
                Load(index);
            }
        }

        static void Load(int index)
        {
            foreach (var go in Engine.objects.ToArray())
                if (go.tr.parentT == null && go.Live && !go.ddol) Engine.DestroyNow(go);
            var (name, build) = Engine.scenes[index];
            active = new Scene(name, index);
            Engine.building = true;
            try { build(); }
            catch (Exception e) { Engine.Fail(e, "scene build '" + name + "'"); }
            finally { Engine.building = false; }
            var list = Engine.deferred.ToArray();
            Engine.deferred.Clear();
            foreach (var go in list)
                if (go.Live) foreach (var c in go.components.ToArray()) Engine.Sync(c);
            if (sceneLoaded == null) return;
            foreach (UnityAction<Scene, LoadSceneMode> handler in sceneLoaded.GetInvocationList())
            {
                try { handler(active, LoadSceneMode.Single); }
                catch (Exception e) { Engine.Fail(e, Engine.Describe(handler.Method)); }
            }
        }
    }
}
