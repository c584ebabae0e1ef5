/*
 * A permission request method that becomes clear to ask when a scene with the configured name
 * loads; the name comparison is exact and case-sensitive.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace UnityShared.PushNotifications
{
    public class PushNotifPermissionRequestMethod_OnSceneLoaded : PushNotifPermissionRequestMethod
    {
        private string m_sceneName;

        public PushNotifPermissionRequestMethod_OnSceneLoaded(string i_sceneName)
            : base("OnSceneLoaded")
        {
            m_sceneName = i_sceneName;
        }



		#region ISceneLoadedListener
        public override void SceneWasLoaded(Scene i_scene)
        {
            base.SceneWasLoaded(i_scene);

            // Every later load of that scene raises the flag again, even after a recorded prompt
            // has cleared it.
            if(i_scene.name == m_sceneName)
            {
                m_isClearToAskUserForPermission = true;
            }
        }
		#endregion
	}
}
