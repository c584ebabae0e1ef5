/*
 * Checks that the social manager makes the Play Games platform the active social platform by the
 * end of its first frame. It also checks that sign-in is reported through the callback, the
 * username, the logged-in flag and the result of a second sign-in call.
 */
using GooglePlayGames;
using UnityEngine;
using UnityShared.SocialFeature;
using Xunit;

namespace Tests
{
    public class SharedSocialTests : EngineTest
    {
        [Theory]
        [InlineData(false, true, "Player", null)]
        [InlineData(true, false, null, false)]
        public void AuthenticateUserSignsInThroughThePlatformsClient(bool i_bEditor, bool i_bSignedIn, string i_sName, bool? i_bSecondCallback)
        {
            EngineHost.SetIsEditor(i_bEditor);
            SocialManager social = new GameObject("Social").AddComponent<SocialManager>();
            // Runs one engine step so the new component gets its first frame before Social.Active
            // is read.
            Frame();
            bool activeAfterStart = Social.Active is PlayGamesPlatform;
            bool? callback = null;
            social.userAuthenticationCallback = i_bSuccess => callback = i_bSuccess;

            social.AuthenticateUser();
            bool? firstCallback = callback;
            string name = social.GetLoggedInLocalUsername();
            // Clearing the captured value tells the second call apart: null at the end means that
            // call invoked no callback, as the signed-in case expects.
            callback = null;
            social.AuthenticateUser();

            Assert.True(activeAfterStart);
            Assert.Equal(i_bSignedIn, firstCallback);
            Assert.Equal(i_sName, name);
            Assert.Equal(i_bSecondCallback, callback);
            Assert.Equal(i_bSignedIn, social.IsLoggedIn());
        }
    }
}
