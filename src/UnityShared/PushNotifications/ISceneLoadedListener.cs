/*
 * Implemented by whatever must be told of a Scene that was loaded.
 */
using UnityEngine.SceneManagement;

namespace UnityShared.PushNotifications
{
    public interface ISceneLoadedListener
    {
        void SceneWasLoaded(Scene i_scene);
    }
}
