/*
 * Sets up Google Play Games as the active social platform, with a default client configuration and
 * verbose logging from both the plugin logger and the platform.
 */
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.OurUtils;
using UnityEngine;

namespace UnityShared.SocialFeature
{
    public class AndroidSocialPlatform : ISocialPlatform
    {
        public AndroidSocialPlatform()
        {
        }
         
        public void Initialise()
        {
            GooglePlayGames.OurUtils.Logger.DebugLogEnabled = true;
            SetupGooglePlay();
        }
         
        private void SetupGooglePlay()
        {
         
            PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder()
                    .Build();
         
            PlayGamesPlatform.InitializeInstance(config);
            PlayGamesPlatform.DebugLogEnabled = true;
            // Activate makes Play Games the target of Unity's Social API, which SocialManager uses
            // for authentication.
            PlayGamesPlatform.Activate();
        }
    }
}
