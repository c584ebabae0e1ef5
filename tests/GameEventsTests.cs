/*
 * Checks the data the game's analytics events hand to AnalyticsManager. Each test stages values in
 * the manager's AnalyticsData or in the save data that GameTest resets, then reads an event's
 * minimal dictionary through Minimal, the sent text in Log, or both. The band rows pin the edges
 * where a raw time or count moves to the next label. Events pairs each event with the name and the
 * key=value text it must produce.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityShared.Analytics;
using Xunit;

namespace Tests
{
    public class GameEventsTests : GameTest
    {
        /// <summary>
        /// Fills a new dictionary through the event's minimal push, so keys and values can be
        /// compared without sending anything.
        /// </summary>
        private static Dictionary<string, object> Minimal(AnalyticEvent i_tEvent)
        {
            Dictionary<string, object> tData = new Dictionary<string, object>();
            i_tEvent.PushDataToDict_Minimal(tData);
            return tData;
        }

        /// <summary>
        /// Each pair of rows sits on either side of a band edge. For example, 59 and 60 seconds
        /// land in different time bands, and 5 and 6 sessions land in different session bands.
        /// 359999 and 360000 split the last two time bands.
        /// </summary>
        [Theory]
        [InlineData(59, "less then 1 min", 5, "5")]
        [InlineData(60, "1-5 mins", 6, "6-10")]
        [InlineData(299, "1-5 mins", 10, "6-10")]
        [InlineData(300, "5-10 mins", 11, "11-20")]
        [InlineData(3599, "30-60 mins", 500, "201-500")]
        [InlineData(3600, "1-5 hours", 501, "501-1000")]
        [InlineData(359999, "20-100 hours", 1000, "501-1000")]
        [InlineData(360000, "more then 100 hours", 1001, "1000+")]
        public void AppOpenEventSendsBandsNotValues(int i_iGameTime, string i_sTimeBand, int i_iSessions, string i_sSessionBand)
        {
            // The values go straight into the live manager's data, so the AppOpenEvent created
            // afterwards reports them as bands.
            AnalyticsData tData = AnalyticsManager.Get().m_analyticsData;
            tData.totalGameTime = i_iGameTime;
            tData.sessionCount = i_iSessions;

            Dictionary<string, object> tSent = Minimal(new AppOpenEvent());

            Assert.Equal(i_sTimeBand, tSent["Total Game Time"]);
            Assert.Equal(i_sSessionBand, tSent["Session Count"]);
        }

        [Fact]
        public void AppOpenEventSendsTheSavedProgress()
        {
            // The save key Coins appears in the sent text as Donuts=7, while Mission keeps its own
            // name.
            Save.SetInt(ESaveDataKeyInt.Coins, 7);
            Save.SetInt(ESaveDataKeyInt.Mission, 2);

            AnalyticsManager.Get().SendEvent(new AppOpenEvent());

            // The Ftue Complete value is left unmatched here; it is tested on its own elsewhere.
            Assert.Contains("Donuts=7, Ftue Complete=", Log);
            Assert.Contains("Gatcha Index=0, LifetimeSpent=0, Mission=2, Session Count=1", Log);
            // Ordinal sorting gives a culture-independent order, which matches the order the keys
            // appear in the sent text above.
            Assert.Equal(new[] { "Donuts", "Ftue Complete", "Gatcha Index", "LifetimeSpent", "Mission", "Session Count",
                                 "Sessions Since Update", "Sessions Today", "SpendCount", "Total Game Time" },
                         Minimal(new AppOpenEvent()).Keys.OrderBy(s => s, StringComparer.Ordinal));
        }

        /// <summary>
        /// GameEndEvent needs SetEndGameData before it is yielded; its 6 and 12 come back as Donuts
        /// Collected and Caravans Smashed. Each row holds the event, its name and its sorted
        /// key=value pairs joined by ", ". The pairs are empty for ExtraChanceEvent.
        /// </summary>
        public static IEnumerable<object[]> Events()
        {
            GameEndEvent tGameEnd = new GameEndEvent();
            tGameEnd.SetEndGameData(6, 12);
            yield return new object[] { new CarUnlockedEvent("Horse1", "Car", 2), "CarUnlocked", "CarsOwned=2, ID=Horse1, Type=Car" };
            // FTUEFailDriftEvent(7, 2) puts 7 under Seconds Done and 2 under Drift Retries, so
            // argument order differs from key order.
            yield return new object[] { new FTUEFailDriftEvent(7, 2), "FTUE Fail Drift", "Drift Retries=2, Seconds Done=7" };
            yield return new object[] { new FTUEFailSmashEvent(1, 3), "FTUE Fail Caravan Smash", "Caravans Smashed=1, Smash Retries=3" };
            yield return new object[] { new ExtraChanceEvent(), "Extra Chance", "" };
            yield return new object[] { tGameEnd, "Game End", "Caravans Smashed=12, Donuts Collected=6" };
        }

        [Theory]
        [MemberData(nameof(Events))]
        public void EventsSendTheirDataInFullAndMinimalForm(AnalyticEvent i_tEvent, string i_sName, string i_sData)
        {
            AnalyticsManager.Get().SendEvent(i_tEvent);

            // The full send appears in Log as the event name followed by its data in braces. The
            // same string rebuilt from the minimal dictionary must match, so for these events the
            // minimal form holds every sent key.
            Assert.Contains("Analytics.CustomEvent " + i_sName + " {" + i_sData + "}", Log);
            Assert.Equal(i_sData, string.Join(", ", Minimal(i_tEvent).OrderBy(p => p.Key, StringComparer.Ordinal).Select(p => p.Key + "=" + p.Value)));
        }
    }
}
