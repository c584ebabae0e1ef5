using UnityEngine;

namespace UnityShared.PushNotifications
{
    /// <summary>
    /// Hears the outcome of the in-game popup that asks for push notification permission.
    /// </summary>
    public interface IInGamePushNotifPermissionPopupListener
    {
        GameObject GetAllowPushNotificationsPopup();
        void GameSpecificAllowPushNotifPopup_ReturnedWithOutcome(bool i_allow, bool i_later, bool i_cancel);
    }
}
