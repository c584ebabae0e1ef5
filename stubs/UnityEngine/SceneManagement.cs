// Stand-in for the Unity engine's scene manager (UnityEngine.SceneManagement): not the real engine.
// EngineHost.LoadScene raises sceneLoaded.
using System;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public struct Scene
    {
        internal Scene(string i_sName)
        {
            name = i_sName;
        }

        public string name { get; }
    }

    public static class SceneManager
    {
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        internal static void RaiseSceneLoaded(Scene i_scene, LoadSceneMode i_eMode)
        {
            sceneLoaded?.Invoke(i_scene, i_eMode);
        }
    }
}
