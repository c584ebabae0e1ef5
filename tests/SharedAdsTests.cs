/*
 * Tests how AdManager routes calls across services. MakeAdManager builds a scene holding the
 * manager with Unity Ads first and, when asked, AdMob second with banner and reward unit names
 * set. Tests steer the Advertisement library's show result and readiness. They then check
 * availability, show return values, what the callbacks receive, and the calls recorded in Log. A
 * call naming a service that is not enabled is turned down with a log line.
 */
using System.Collections.Generic;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityShared.Ads;
using Xunit;
using RewardResult = UnityShared.Ads.RewardVideoEventArgs.RewardResult;

namespace Tests
{
    public class SharedAdsTests : EngineTest
    {
        /// <summary>
        /// An AdManager in a scene with Unity Ads first and, when asked, AdMob second.
        /// </summary>
        private static AdManager MakeAdManager(bool i_bWithAdMob)
        {
            EngineHost.BeginScene("Ads");
            GameObject holder = new GameObject("Ads");
            AdManager ads = holder.AddComponent<AdManager>();
            ads.m_tEnabledServices.Add(holder.AddComponent<AdServiceUnityAds>());
            if (i_bWithAdMob)
            {
                AdServiceGoogleAdMob adMob = holder.AddComponent<AdServiceGoogleAdMob>();
                // These unit names appear in the BannerView lines in Log, which the banner test
                // matches on.
                adMob.m_AndroidBannerAdID = "banner-unit";
                adMob.m_AndroidRewardAdID = "reward-unit";
                ads.m_tEnabledServices.Add(adMob);
            }
            EngineHost.LoadScene();
            return ads;
        }

        [Theory]
        [InlineData(ShowResult.Finished, RewardResult.Finished)]
        [InlineData(ShowResult.Skipped, RewardResult.Skipped)]
        [InlineData(ShowResult.Failed, RewardResult.Failed)]
        public void TheFirstServiceShowsARewardVideoAndReportsHowItEnded(ShowResult i_eEnded, RewardResult i_eReported)
        {
            // AdMob is also enabled, yet the reported result follows Advertisement.SetShowResult,
            // so Unity Ads handles calls that name no service. Each ShowResult maps to the
            // RewardResult of the same name; for example, Skipped reports Skipped.
            AdManager ads = MakeAdManager(true);
            List<RewardResult> reported = new List<RewardResult>();
            ads.SetRewardVideoCallback(i_tArgs => reported.Add(i_tArgs.Result));
            Advertisement.SetShowResult(i_eEnded);

            ads.LoadAd(EAdType.Reward);
            bool available = ads.isAdAvailable(EAdType.Reward);
            bool shown = ads.ShowAd(EAdType.Reward);

            Assert.True(available);
            Assert.True(shown);
            Assert.Equal(new[] { i_eReported }, reported);
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void UnityAdsShowsOnlyAReadyAd(bool i_bReady)
        {
            AdManager ads = MakeAdManager(false);
            // Both placement names get the same readiness, so the interstitial and the reward show
            // see it alike.
            Advertisement.SetReady("video", i_bReady);
            Advertisement.SetReady("rewardedVideo", i_bReady);
            int interstitials = 0;
            int rewards = 0;
            ads.SetInterstitialCallback(i_tArgs => interstitials++);
            ads.SetRewardVideoCallback(i_tArgs => rewards++);

            // Availability follows readiness, and a reward that is not ready is not shown, so its
            // callback never runs.
            bool available = ads.isAdAvailable(EAdType.Reward, EAdService.UnityAds);
            ads.ShowAd(EAdType.Interstital, EAdService.UnityAds);
            ads.ShowAd(EAdType.Reward, EAdService.UnityAds);

            Assert.Equal(i_bReady, available);
            // An interstitial can't be asked for first, so one that isn't ready still reports back.
            Assert.Equal(1, interstitials);
            Assert.Equal(i_bReady ? 1 : 0, rewards);
        }

        [Fact]
        public void AnAdMobRewardVideoIsAvailableTheFrameAfterItsLoadAndReportsFinished()
        {
            AdManager ads = MakeAdManager(true);
            List<RewardResult> reported = new List<RewardResult>();
            ads.SetRewardVideoCallback(i_tArgs => reported.Add(i_tArgs.Result));

            // The AdMob load completes on a later frame: availability is false right after the
            // call and true after one Frame. Showing uses the ad up, leaving none available
            // afterwards.
            ads.LoadAd(EAdType.Reward, EAdService.GoogleAdMob);
            bool availableAtOnce = ads.isAdAvailable(EAdType.Reward, EAdService.GoogleAdMob);
            Frame();
            bool availableNextFrame = ads.isAdAvailable(EAdType.Reward, EAdService.GoogleAdMob);
            ads.ShowAd(EAdType.Reward, EAdService.GoogleAdMob);
            Frame();

            Assert.False(availableAtOnce);
            Assert.True(availableNextFrame);
            Assert.Contains(RewardResult.Finished, reported);
            Assert.False(ads.isAdAvailable(EAdType.Reward, EAdService.GoogleAdMob));
        }

        [Theory]
        [InlineData(EBannerPosition.TopLeft, AdPosition.TopLeft)]
        [InlineData(EBannerPosition.Center, AdPosition.Center)]
        [InlineData(EBannerPosition.Bottom, AdPosition.Bottom)]
        public void AnAdMobBannerShowsWhereItWasPlacedAndHides(EBannerPosition i_ePlaced, AdPosition i_eShownAt)
        {
            AdManager ads = MakeAdManager(true);

            // The position is set before showing. Each EBannerPosition comes out as the AdPosition
            // of the same name in the BannerView load line.
            ads.SetBannerPosition(i_ePlaced);
            // Two shows and one hide should give two destroys: one when the second banner replaces
            // the first, and one from HideBannerAd.
            ads.ShowAd(EAdType.Banner, EAdService.GoogleAdMob);
            bool shown = ads.ShowAd(EAdType.Banner, EAdService.GoogleAdMob);
            ads.HideBannerAd(EAdService.GoogleAdMob);

            Assert.True(shown);
            Assert.Contains("BannerView.LoadAd 'banner-unit' at " + i_eShownAt, Log);
            // The banner shown again takes the place of the first, which is destroyed.
            Assert.Equal(2, Log.Split("BannerView.Destroy 'banner-unit'").Length - 1);
        }

        [Fact]
        public void AServiceThatIsNotEnabledIsRefused()
        {
            // Only Unity Ads is enabled, so every AdMob call here is turned down. The load logs
            // that the service is not supported, availability and show return false, and no
            // BannerView call reaches Log even though a banner position was set.
            AdManager ads = MakeAdManager(false);
            ads.SetBannerPosition(EBannerPosition.Top);
            ads.LoadAd(EAdType.Reward, EAdService.GoogleAdMob);

            Assert.False(ads.isAdAvailable(EAdType.Banner, EAdService.GoogleAdMob));
            Assert.False(ads.ShowAd(EAdType.Banner, EAdService.GoogleAdMob));
            Assert.Contains("Could not load ad, GoogleAdMob service not supported.", Log);
            Assert.DoesNotContain("BannerView", Log);
        }
    }
}
