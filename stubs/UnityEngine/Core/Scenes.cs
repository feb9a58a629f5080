// Stand-in for Unity's engine core (scenes): the scenes are built in code (Host.AddScene).
using System;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal readonly int m_Handle;

        internal Scene(int handle)
        {
            m_Handle = handle;
        }

        // null for an invalid scene (e.g. the `current` scene of the first load).
        public string name
        {
            get { return Engine.SceneName(m_Handle); }
        }

        public int buildIndex
        {
            get { return Engine.SceneIndex(m_Handle); }
        }

        public bool IsValid()
        {
            return name != null;
        }
    }

    public static class SceneManager
    {
        public static event Action<Scene, Scene> activeSceneChanged;

        public static Scene GetActiveScene()
        {
            return new Scene(Engine.ActiveScene);
        }

        // Takes effect at the end of the frame.
        public static void LoadScene(string sceneName)
        {
            Engine.RequestLoad(Engine.SceneIndexOf(sceneName), sceneName);
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            Engine.RequestLoad(sceneBuildIndex, "#" + sceneBuildIndex);
        }

        internal static void RaiseActiveSceneChanged(Scene current, Scene next)
        {
            if (activeSceneChanged == null)
            {
                return;
            }
            try
            {
                activeSceneChanged(current, next);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }
}
