/*
 * A permission request method that is clear to ask from construction; once a prompt is recorded
 * the base clears the flag, and nothing here raises it again.
 */
using UnityEngine;
using System;

namespace UnityShared.PushNotifications
{
    [Serializable]
    public class PushNotifPermissionRequestMethod_Immediate : PushNotifPermissionRequestMethod
    {

        public PushNotifPermissionRequestMethod_Immediate()
            : base("Immediate")
        {
            m_isClearToAskUserForPermission = true;        // is immediately clear to ask user
        }

    }
}
