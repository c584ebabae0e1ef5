using UnityEngine;
using System;
using UnityShared.Analytics;
using UnityEngine.SceneManagement;

namespace UnityShared.PushNotifications
{
    /// <summary>
    /// The manager writes this object to a binary file and reads it back on the next start, so
    /// stored fields carry across sessions.
    /// </summary>
    [Serializable]
    public class PushNotifPermissionRequestMethod : IAnalyticEventBuildListener, ISceneLoadedListener
	{
		private string m_modeId;                                        // const; never changes once set at init

        protected bool m_isClearToAskUserForPermission;                  // whether or not the game is ready to ask the user for push notif permissions
        protected double m_unixTimestampOfLatestPermissionRequest;        // Unix timestamp of latest time the user was prompted for push notification permissions
        protected int m_totalTimesWeHaveAskedTheUser;                   // how many total times we've asked the user



        /// <summary>
        /// Starts not clear to ask, with zero asks and timestamp 0. Subclasses decide when asking
        /// becomes clear.
        /// </summary>
        public PushNotifPermissionRequestMethod(string i_modeId)
        {
            m_modeId = i_modeId;

            m_isClearToAskUserForPermission = false;
            m_unixTimestampOfLatestPermissionRequest = 0.0;
            m_totalTimesWeHaveAskedTheUser = 0;
        }

        public string GetModeId()
        {
            return m_modeId;
        }



        public bool IsClearToAskUserForPermission()
        {
            return m_isClearToAskUserForPermission;
        }

        public int GetNumTimesUserWasAskedToGivePermission()
        {
            return m_totalTimesWeHaveAskedTheUser;
        }



        /// <summary>
        /// Call once per prompt shown. The stored timestamp is what deferred schedules measure
        /// their waiting gaps from.
        /// </summary>
        public virtual void PlayerWasAskedForPermission(double i_unixTimestamp)
        {
            m_unixTimestampOfLatestPermissionRequest = i_unixTimestamp;
            m_totalTimesWeHaveAskedTheUser += 1;

            // the system has asked the player this time, therefore it is not "clear to ask" at this moment
            m_isClearToAskUserForPermission = false;
        }



        #region IAnalyticEventBuildListener

        public virtual void AnalyticEventWasBuilt(AnalyticEvent i_eventData)
        {

        }
        #endregion



		#region ISceneLoadedListener
        public virtual void SceneWasLoaded(Scene i_scene)
        {

        }
		#endregion
    }
}
