/*
 * Covers edge cases across analytics and ads: session time at quit, an unreadable data file, a
 * locale with comma decimals, AdMob interstitial and rewarded flows, the dummy event's hash, and
 * the tutorial flag in AppOpenEvent. The ad tests build a scene holding an AdManager whose only
 * enabled service is AdMob. They then run frames before checking what the callbacks received.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityShared.Ads;
using UnityShared.Analytics;
using UnityShared.Analytics.Events;
using UnityShared.Utils;
using Xunit;
using RewardResult = UnityShared.Ads.RewardVideoEventArgs.RewardResult;

namespace Tests
{
    /// <summary>
    /// The first commit's faults that gave wrong results, each seen through the code that meets it.
    /// </summary>
    public class MendedFaultsTests : GameTest
    {
        [Fact]
        public void AFirstSessionAddsOnlyItsOwnTimeAtQuit()
        {
            // The manager is created and one frame runs before the quit. The quit should therefore
            // add only this short session's time; 60 seconds is a generous upper bound.
            AnalyticsManager.Get();
            Frame();
            EngineHost.SendApplicationQuit();

            Assert.InRange(AnalyticsManager.Get().m_analyticsData.totalGameTime, 0, 60);
        }

        [Fact]
        public void TheManagerStartsOverADamagedDataFileAndSavesAFreshOne()
        {
            // Text that is not analytics data is written where the manager loads from. The manager
            // must start at session count 1 and write a file that LoadAnalyticsData reads back
            // with the same count.
            Directory.CreateDirectory(m_sDataPath + "/Analytics");
            File.WriteAllText(m_sDataPath + "/Analytics/analyticsData.dat", "not analytics data");

            Assert.Equal(1, AnalyticsManager.Get().m_analyticsData.sessionCount);
            AnalyticsData.LoadAnalyticsData(out AnalyticsData saved);
            Assert.Equal(1, saved.sessionCount);
        }

        [Fact]
        public void ASessionStartsUnderALocaleWithCommaDecimals()
        {
            CultureInfo tOldCulture = CultureInfo.CurrentCulture;
            // fr-FR uses a comma as its decimal separator. Restoring the old culture in finally
            // keeps it for later tests even when the assert throws.
            CultureInfo.CurrentCulture = new CultureInfo("fr-FR");
            try
            {
                Assert.Equal(1, AnalyticsManager.Get().m_analyticsData.sessionCount);
            }
            finally
            {
                CultureInfo.CurrentCulture = tOldCulture;
            }
        }

        /// <summary>
        /// An AdManager with AdMob alone.
        /// </summary>
        private static AdManager MakeAdMobManager()
        {
            // The manager and its service are created between BeginScene and LoadScene, with AdMob
            // as the only entry in m_tEnabledServices.
            EngineHost.BeginScene("Ads");
            GameObject holder = new GameObject("Ads");
            AdManager ads = holder.AddComponent<AdManager>();
            ads.m_tEnabledServices.Add(holder.AddComponent<AdServiceGoogleAdMob>());
            EngineHost.LoadScene();
            return ads;
        }

        [Fact]
        public void AnAdMobInterstitialIsShownAndItsCloseReachesTheCallback()
        {
            AdManager ads = MakeAdMobManager();
            int closed = 0;
            ads.SetInterstitialCallback(i_tArgs => closed++);

            // Two frames pass before counting, and the close must reach the callback exactly once.
            ads.ShowAd(EAdType.Interstital);
            Frame();
            Frame();

            Assert.Equal(1, closed);
        }

        [Fact]
        public void AnAdMobRewardedViewingReportsFinishedOnce()
        {
            AdManager ads = MakeAdMobManager();
            List<RewardResult> reported = new List<RewardResult>();
            ads.SetRewardVideoCallback(i_tArgs => reported.Add(i_tArgs.Result));

            // Loading one frame ahead of showing lets the rewarded ad become available. The list
            // must then hold a single Finished and nothing more.
            ads.LoadAd(EAdType.Reward);
            Frame();
            ads.ShowAd(EAdType.Reward);
            Frame();

            Assert.Equal(new[] { RewardResult.Finished }, reported);
        }

        [Fact]
        public void TheDummyEventIsHashedUnderItsOwnName()
        {
            AETestDummyEvent dummy = new AETestDummyEvent();
            AnalyticsManager.Get().SendEvent(dummy);

            // The hash must match the name TestDummyEvent, which is the name the event is sent
            // under.
            Assert.Equal(HashUtils.Hash("TestDummyEvent"), dummy.GetIDHash());
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void AppOpenedSaysWhetherTheTutorialIsComplete(bool i_bFinished)
        {
            // Both values of FTUEset are tried, so the minimal data must carry the same bool under
            // Ftue Complete rather than a fixed value.
            SaveData.Instance.SetBool(ESaveDataKeyBool.FTUEset, i_bFinished);
            Dictionary<string, object> sent = new Dictionary<string, object>();

            new AppOpenEvent().PushDataToDict_Minimal(sent);

            Assert.Equal(i_bFinished, sent["Ftue Complete"]);
        }
    }
}
