/*
 * Creates and initialises the Android social platform on Start, then signs the local user into
 * Unity's active social platform on demand. An already authenticated user is marked logged in at
 * once. Otherwise authentication runs asynchronously, and its callback sets IsLogged and forwards
 * the result to userAuthenticationCallback. The username is read only while IsLogged is true.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace UnityShared.SocialFeature
{
    public class SocialManager : MonoBehaviour
    {
        private ISocialPlatform socialPlatform;
        public OnUserAuthenticated userAuthenticationCallback;
        public delegate void OnUserAuthenticated(bool success);
        public bool IsLogged { private set; get; }
         
        // Use this for initialization
        private void Start()
        {
            socialPlatform = new AndroidSocialPlatform();
            socialPlatform.Initialise();
            IsLogged = false;
        }
         
        public void AuthenticateUser()
        {
            // Without an active platform or local user, the call returns early and leaves IsLogged
            // unchanged.
            if (Social.Active == null) {
                return;
            }
          
            if (Social.Active.localUser == null) {
                return;
            }
         
            // IsLogged is reset before the check, so it reads false while an authentication
            // request is pending.
            IsLogged = false;
         
            if (Social.Active.localUser.authenticated) {
                Debug.Log("MyGameLog: User is already logged into social platform. No need to reauthenticate.");
         
                IsLogged = true;
            } else {
                Debug.Log("ALEX DEBUG: Local user= " + Social.Active.localUser);
         
                GooglePlayGames.PlayGamesPlatform.Activate();
                // The lambda may run on a later frame, after AuthenticateUser has returned.
                Social.localUser.Authenticate((bool success) => {
                    if (success) {
                        Debug.Log("MyGameLog: Logged into social platform");
                    } else {
                        Debug.LogWarning("MyGameLog: Social platform logging failed");
                    }
         
                    IsLogged = success;
                 
                    // Subscribers hear only about fresh authentication attempts, not about the
                    // already-authenticated path above.
                    if(userAuthenticationCallback!=null){
                        userAuthenticationCallback(success);
                    }
                });
            }
        }
         
        public bool IsLoggedIn()
        {
            return IsLogged;
        }
         
        public string GetLoggedInLocalUsername()
        {
            // Stays null when the user is not logged in.
            string username = null;
         
            if (IsLoggedIn()) {
                username = Social.Active.localUser.userName;
            }
         
            return username;
        }

    }
}
