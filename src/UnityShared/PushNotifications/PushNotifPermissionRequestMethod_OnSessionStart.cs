/*
 * A permission request method that becomes clear to ask whenever an analytic event named
 * "SessionStart" is built; null events are ignored.
 */
using System;
using UnityEngine;
using UnityShared.Analytics;

namespace UnityShared.PushNotifications
{
    [Serializable]
    public class PushNotifPermissionRequestMethod_OnSessionStart : PushNotifPermissionRequestMethod
    {

        public PushNotifPermissionRequestMethod_OnSessionStart()
            : base("OnSessionStart")
        {
        }



		#region IAnalyticEventBuildListener

        public override void AnalyticEventWasBuilt(AnalyticEvent i_eventData)
        {
            // Each new session start raises the flag again after a prompt has cleared it.
            if( (i_eventData != null) && (i_eventData.GetName() == "SessionStart") )
            {
                m_isClearToAskUserForPermission = true;
            }
        }
		#endregion
    }
}
