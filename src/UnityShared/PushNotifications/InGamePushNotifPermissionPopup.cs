/*
 * Drives a popup that reports the user's push notification permission choice to listeners
 * registered under string ids. Each button handler sends exactly one true flag out of allow, later
 * and cancel to every listener. It then closes the popup, which clears all registrations and
 * deactivates the GameObject. Listeners must therefore register again before each showing.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityShared.PushNotifications
{
    public class InGamePushNotifPermissionPopup : MonoBehaviour
    {
        private Dictionary<string, IInGamePushNotifPermissionPopupListener> m_registeredListeners;

        public InGamePushNotifPermissionPopup()
        {
            m_registeredListeners = new Dictionary<string, IInGamePushNotifPermissionPopupListener>();
        }
        


        public void ButtonWasPressed_Allow()
        {
            NotifyAll(i_allow: true, i_later: false, i_cancel: false);
            // Listeners are notified before ClosePopup clears them; swapping these two calls would
            // notify nobody.
            ClosePopup();
        }

        public void ButtonWasPressed_Later()
        {
            NotifyAll(i_allow: false, i_later: true, i_cancel: false);
            ClosePopup();
        }

        public void ButtonWasPressed_Cancel()
        {
            NotifyAll(i_allow: false, i_later: false, i_cancel: true);
            ClosePopup();
        }

        public void ShowPopup()
        {
            this.transform.gameObject.SetActive(true);
        }

        public void ClosePopup()
        {
            UnregisterAll();

            this.transform.gameObject.SetActive(false);
        }


       

        #region IRegisterableInGamePushNotificationPermissionGui

        public void Register_PushNotifPermissionInGamePopupListener(string i_listenerId, IInGamePushNotifPermissionPopupListener i_listener)
        {
            // A null id or a null listener is ignored silently. Registering an existing id
            // replaces its listener, so the Add followed by the indexer assignment leaves one
            // entry per id.
            if( (i_listenerId != null) && (i_listener != null) )
            {
                if (!m_registeredListeners.ContainsKey(i_listenerId))
                {
                    m_registeredListeners.Add(i_listenerId, i_listener);
                }

                m_registeredListeners[i_listenerId] = i_listener;
            }
        }

        public void Unregister_PushNotifPermissionInGamePopupListener(string i_listenerId)
        {
            if ((m_registeredListeners != null) && (i_listenerId != null) && m_registeredListeners.ContainsKey(i_listenerId))
            {
                m_registeredListeners.Remove(i_listenerId);
            }
        }

        public void UnregisterAll()
        {
            if(m_registeredListeners != null)
            {
                m_registeredListeners.Clear();
            }
        }

        #endregion

        public void NotifyAll(bool i_allow, bool i_later, bool i_cancel)
        {
            if (m_registeredListeners != null)
            {
                foreach (KeyValuePair<string, IInGamePushNotifPermissionPopupListener> kvp in m_registeredListeners)
                {
                    if(kvp.Value != null)
                    {
                        // A listener that registers or unregisters during this callback would
                        // change the dictionary mid-enumeration, which throws
                        // InvalidOperationException.
                        kvp.Value.GameSpecificAllowPushNotifPopup_ReturnedWithOutcome(i_allow, i_later, i_cancel);
                    }
                }
            }
        }
    }
}
