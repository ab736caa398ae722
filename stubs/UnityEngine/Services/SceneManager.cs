// Stand-in for UnityEngine.SceneManagement.SceneManager and LoadSceneMode (Unity engine), written from the game's calls: scenes are built by actions the start registers.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1,
    }

    public static class SceneManager
    {
        sealed class Entry
        {
            public int index;
            public string name;
            public Action build;
            public List<GameObject> roots = new List<GameObject>();
        }

        sealed class Request
        {
            public Entry scene;
            public LoadSceneMode mode;
            public AsyncOperation operation;
            public int frame;
        }

        static readonly List<Entry> scenes = new List<Entry>();
        static readonly List<Request> requests = new List<Request>();

        static SceneManager()
        {
            Engine.AfterLateUpdate += EndOfFrame;
        }

        // Stand-in only: the start registers each scene of the build with the action that creates its root objects.
        public static void Register(int buildIndex, string name, Action build)
        {
            scenes.RemoveAll(s => s.index == buildIndex);
            scenes.Add(new Entry { index = buildIndex, name = name, build = build });
        }

        public static Scene GetActiveScene()
        {
            return Engine.activeScene;
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            Queue(Find(s => s.index == sceneBuildIndex, sceneBuildIndex.ToString()), LoadSceneMode.Single, null);
        }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            return LoadSceneAsync(sceneBuildIndex, LoadSceneMode.Single);
        }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode)
        {
            return Queue(Find(s => s.index == sceneBuildIndex, sceneBuildIndex.ToString()), mode, new AsyncOperation());
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            // Only the exact registered name matches here. Unity also accepts the scene's path.
            return Queue(Find(s => s.name == sceneName, sceneName), LoadSceneMode.Single, new AsyncOperation());
        }

        // Destroys the root objects that the scene's build created.
        public static bool UnloadScene(string sceneName)
        {
            var scene = Find(s => s.name == sceneName, sceneName);
            if (scene == null) return false;
            foreach (var go in scene.roots)
                if (go != null && !go.keepOnLoad) Object.DestroyImmediate(go);
            scene.roots.Clear();
            return true;
        }

        static Entry Find(Predicate<Entry> match, string what)
        {
            var scene = scenes.Find(match);
            if (scene == null) Debug.LogError("Scene '" + what + "' couldn't be loaded because it has not been added to the build settings");
            return scene;
        }

        static AsyncOperation Queue(Entry scene, LoadSceneMode mode, AsyncOperation operation)
        {
            if (scene == null) return null;
            requests.Add(new Request { scene = scene, mode = mode, operation = operation, frame = Time.frameCount });
            return operation;
        }

        // At the end of each frame: a LoadScene takes effect; an async load reaches 0.9 on the frame it was
        // asked, and is activated at the end of a later frame once allowSceneActivation is true.
        static void EndOfFrame()
        {
            foreach (var r in requests.ToArray())
            {
                if (r.frame > Time.frameCount)
                {
                    requests.Remove(r);
                    continue;
                }
                if (r.operation != null)
                {
                    var first = r.operation.progress < 0.9f;
                    if (first) r.operation.progress = 0.9f;
                    if (first || !r.operation.allowSceneActivation) continue;
                }
                requests.Remove(r);
                Load(r.scene, r.mode);
                if (r.operation != null)
                {
                    r.operation.progress = 1f;
                    r.operation.isDone = true;
                }
            }
        }

        static void Load(Entry scene, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
            {
                foreach (var go in Engine.Roots())
                    if (go != null && !go.keepOnLoad) Object.DestroyImmediate(go);
                foreach (var s in scenes) s.roots.Clear();
                Engine.activeScene = new Scene { name = scene.name };
            }
            var before = new HashSet<GameObject>(Engine.Roots());
            scene.build();
            foreach (var go in Engine.Roots())
                if (!before.Contains(go)) scene.roots.Add(go);
        }
    }
}
