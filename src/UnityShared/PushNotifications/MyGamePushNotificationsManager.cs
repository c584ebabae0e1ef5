/*
 * A game-specific push notification manager whose overrides add nothing: the popup getter returns
 * null and the scene-loaded handler only forwards to the base class.
 */
using UnityShared.Analytics;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityShared.IO;

namespace UnityShared.PushNotifications
{
    public class MyGamePushNotificationsManager : PushNotificationsManager
    {
        public MyGamePushNotificationsManager()
            : base()
        { }


        public override GameObject GetAllowPushNotificationsPopup()
        {
            GameObject gui = null;

            return gui;
        }



        protected override void OnSceneFinishedLoading(Scene i_scene, LoadSceneMode i_mode)
        {
            base.OnSceneFinishedLoading(i_scene, i_mode);
        }
    }
}
