/*
 * Answers whether the app is registered for push notifications, using a check that returns true
 * unconditionally.
 */
namespace UnityShared.PushNotifications
{
    public class DeviceOsPushNotifPermissionQuery
    {
        public DeviceOsPushNotifPermissionQuery()
        {
        }

        public bool IsApplicationRegisteredForPushNotifications()
        {
            return true;
        }
    }
}
