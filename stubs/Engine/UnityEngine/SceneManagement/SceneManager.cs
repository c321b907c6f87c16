// Stand-in for UnityEngine.SceneManagement's SceneManager: scenes are built by code registered in sceneBuilders.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // scene name -> code that creates that scene's root objects and components
        public static Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        static Scene active;
        static bool loading;
        static readonly List<AsyncOperation> pending = new List<AsyncOperation>();

        public static Scene GetActiveScene()
        {
            return active;
        }

        public static bool SetActiveScene(Scene scene)
        {
            if (!scene.IsValid() || scene.name != active.name)
            {
                return false;
            }
            active = scene;
            return true;
        }

        public static Scene GetSceneByName(string name)
        {
            return name == active.name ? active : new Scene();
        }

        // loads at the end of the current frame, or at once when called between frames
        public static void LoadScene(string sceneName)
        {
            LoadSceneAsync(sceneName);
            if (!Engine.inFrame)
            {
                RunPendingLoads();
            }
        }

        // done at the end of the current (or next) frame once allowSceneActivation is true
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            // An unknown scene name still gets an operation here. Its error is logged only when
            // the load runs, and isDone is set regardless. Unity logs the error at once and
            // returns null.
            AsyncOperation op = new AsyncOperation();
            op.sceneName = sceneName;
            pending.Add(op);
            return op;
        }

        internal static void RunPendingLoads()
        {
            if (loading)
            {
                return;
            }
            loading = true;
            try
            {
                AsyncOperation op;
                while ((op = pending.Find(o => o.allowSceneActivation)) != null)
                {
                    pending.Remove(op);
                    Load(op.sceneName);
                    op.isDone = true;
                }
            }
            finally
            {
                loading = false;
            }
        }

        static void Load(string sceneName)
        {
            Action build;
            if (!sceneBuilders.TryGetValue(sceneName, out build))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            foreach (GameObject go in Engine.SceneObjects())
            {
                if (go.transform.parentTransform == null && !go.dontDestroy && go.blankOwner == null)
                {
                    Engine.DestroyNow(go);
                }
            }
            // The build index is the name's position among the registered builders' keys, whereas
            // Unity reads it from the build settings list.
            active = new Scene(sceneName, new List<string>(sceneBuilders.Keys).IndexOf(sceneName));
            Engine.BeginBuild();
            try
            {
                build();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            finally
            {
                Engine.EndBuild();
            }
            Engine.Broadcast("OnLevelWasLoaded", active.buildIndex);
            if (sceneLoaded != null)
            {
                foreach (UnityAction<Scene, LoadSceneMode> handler in sceneLoaded.GetInvocationList())
                {
                    try
                    {
                        handler(active, LoadSceneMode.Single);
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                    }
                }
            }
        }

        internal static void ResetAll()
        {
            sceneBuilders = new Dictionary<string, Action>();
            sceneLoaded = null;
            active = new Scene();
            pending.Clear();
            loading = false;
        }
    }
}
