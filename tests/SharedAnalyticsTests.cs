/*
 * Exercises AnalyticsManager across sessions. NextSession destroys the singleton and gets a new
 * one, so saved session data, event counts and the measure set store are read back as a later
 * launch would read them. Other tests cover build listeners and blocked names, the Flurry route,
 * refusal of stored types outside an allowed set, and the keys events write in full and minimal
 * form. InstallId reads the "i" value from the universal measure set.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using UnityShared.Analytics;
using UnityShared.Analytics.Events;
using Xunit;

namespace Tests
{
    /// <summary>
    /// An empty serializable type; the refusal message must report its name, Tests.Intruder.
    /// </summary>
    [Serializable]
    public class Intruder
    {
    }

    public class SharedAnalyticsTests : EngineTest
    {
        /// <summary>
        /// Records each event's name, adding " built" when IsBuilt is true at notification time, so
        /// both the order of notifications and the build state are checked.
        /// </summary>
        private class Listener : IAnalyticEventBuildListener
        {
            public List<string> m_tHeard = new List<string>();

            public void AnalyticEventWasBuilt(AnalyticEvent i_eventData)
            {
                m_tHeard.Add(i_eventData.GetName() + (i_eventData.IsBuilt() ? " built" : ""));
            }
        }

        private static AnalyticsManager NextSession()
        {
            // After the destroy and a frame, Get must hand back a new instance, which the NotSame
            // check in the session test confirms.
            AnalyticsManager.DestroyInstance();
            Frame();
            return AnalyticsManager.Get();
        }

        private static string InstallId(AnalyticsManager i_manager)
        {
            Dictionary<string, object> data = new Dictionary<string, object>();
            i_manager.GetMeasureSetStore().GetUniversalMS().PushDataToDict(data);
            return (string)data["i"];
        }

        [Fact]
        public void ASessionIsCountedSavedAndCountedOnByTheNextManager()
        {
            AnalyticsManager first = AnalyticsManager.Get();
            first.SendEvent(new GenericEvent("Tap"));
            // The quit saves the first session, so the second manager counts 2 sessions. The Tap
            // event shows in the metadata as one lifetime trigger and zero for the new session.
            EngineHost.SendApplicationQuit();
            AnalyticsManager second = NextSession();

            Assert.NotSame(first, second);
            Assert.Equal(2, second.m_analyticsData.sessionCount);
            // The second session falls on the same day.
            Assert.Equal(1, second.m_analyticsData.consecutiveDaysPlaying);
            AnalyticEventMetadata metaData = second.m_analyticsData.GetAnalyticEventMetadata();
            Assert.Equal(1, metaData.GetTriggeredLifetime());
            Assert.Equal(0, metaData.GetTriggeredThisSession());
        }

        [Fact]
        public void AnEventIsBuiltHeardAndSentUnlessItsNameIsBlocked()
        {
            AnalyticsManager manager = AnalyticsManager.Get();
            Listener listener = new Listener();
            manager.Register_AnalyticEventBuildListener("test", listener);

            manager.SendEvent(new AETestDummyEvent());
            // Blocking comes after the dummy send and unblocking before the last send, so only the
            // middle send is held back. The listener still hears all three, which shows blocked
            // events are built but not sent.
            manager.BlockSendingOfEventType("Blocked");
            manager.SendEvent(new GenericEvent("Blocked"));
            // The count is taken before unblocking, because the later send writes the same line.
            int sentWhileBlocked = Log.Split('\n').Count(l => l.Contains("CustomEvent Blocked"));
            manager.UnblockSendingOfEventType("Blocked");
            manager.SendEvent(new GenericEvent("Blocked"));

            Assert.Equal(new[] { "TestDummyEvent built", "Blocked built", "Blocked built" }, listener.m_tHeard);
            // The dummy event's sent text is matched in two pieces that leave out the d value. The
            // tail expects e and e_cnt at 1, with i from the install id and v from
            // Application.version.
            Assert.Contains("Analytics.CustomEvent TestDummyEvent {DummyParam1=Value1, DummyParam2=Value2, d=", Log);
            Assert.Contains(", e=1, e_cnt=1, i=" + InstallId(manager) + ", v=" + Application.version + "}", Log);
            Assert.Equal(0, sentWhileBlocked);
            Assert.Contains("Analytics.CustomEvent Blocked {}", Log);
        }

        [Fact]
        public void WithFlurryOnAnEventGoesThroughTheFlurryBridge()
        {
            EngineHost.BeginScene("Main");
            AnalyticsManager placed = new GameObject("Analytics").AddComponent<AnalyticsManager>();
            // Unity Analytics is switched off and Flurry on before the scene loads, so the send
            // goes through the Flurry calls and no CustomEvent line appears.
            placed.Use_UnityAnaltyics = false;
            placed.Use_Flurry = true;
            placed.m_FlurryAPIKeyAndroid = "FLURRY-KEY";
            EngineHost.LoadScene();
            Frame();

            AnalyticsManager.Get().SendEvent(new AETestDummyEvent());

            Assert.Contains("withLogEnabled.build(currentActivity, FLURRY-KEY)", Log);
            Assert.Contains("java.util.HashMap.put(DummyParam1, Value1)", Log);
            Assert.Contains("com.flurry.android.FlurryAgent.logEvent(TestDummyEvent, cast)", Log);
            Assert.DoesNotContain("CustomEvent", Log);
        }

        [Theory]
        [InlineData("object")]
        [InlineData("array")]
        [InlineData("generic")]
        public void AStoreFileNamingATypeOutsideTheAllowedSetIsRefused_TheFreshStoreIsSavedAndReadBack(string i_sShape)
        {
            Intruder intruder = new Intruder();
            // The intruder is written bare, inside an array, and inside a generic List, and each
            // shape must be caught by the type check.
            object graph = i_sShape == "object" ? intruder
                : i_sShape == "array" ? new[] { intruder } : (object)new List<Intruder> { intruder };
            // The path comes from the manager's own format string and data path, so the file lands
            // where the manager reads its store.
            string path = string.Format(AnalyticsManager.MEASURESET_STORE_LOCAL_FULL_PATH_FMT_STRING, m_sDataPath);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            using (FileStream file = File.Create(path))
            {
                new BinaryFormatter().Serialize(file, graph);
            }

            AnalyticsManager manager = AnalyticsManager.Get();

            string installId = InstallId(manager);
            // Engine time is stepped 60 seconds before the next session. The next session reading
            // the same install id shows the fresh store was saved and loaded back.
            EngineHost.Step(60f);

            Assert.Contains("Type not allowed in measure set storage: ", Log);
            Assert.Contains("Tests.Intruder", Log);
            Assert.Equal(installId, InstallId(NextSession()));
        }

        [Theory]
        [InlineData(false, "d,e,e_cnt", "")]
        [InlineData(true, "DummyParam1,DummyParam2,d,e,e_cnt,i,v", "DummyParam1,DummyParam2,d,i")]
        public void EventsWriteTheirFullAndMinimalForms(bool i_bDummy, string i_sFullKeys, string i_sMinimalKeys)
        {
            // A plain GenericEvent gets only the metadata measure set, added by hand, so it writes
            // d, e and e_cnt in full and nothing in minimal form. The dummy event adds its two
            // parameters plus i and v, and keeps DummyParam1, DummyParam2, d and i in minimal
            // form.
            AnalyticEvent sent = i_bDummy ? new AETestDummyEvent() : new GenericEvent("Generic");
            if (!i_bDummy)
            {
                sent.IncludeMeasureSet("meta", AnalyticsManager.Get().m_analyticsData.GetAnalyticEventMetadata());
            }
            AnalyticsManager.Get().SendEvent(sent);
            Dictionary<string, object> full = new Dictionary<string, object>();
            // The minimal form is written into a string-valued dictionary here, while the full
            // form uses object values.
            Dictionary<string, string> minimal = new Dictionary<string, string>();
            sent.PushDataToDict(full);
            sent.PushDataToDict_Minimal(minimal);

            Assert.Equal(i_sFullKeys, string.Join(",", full.Keys.OrderBy(k => k, StringComparer.Ordinal)));
            Assert.Equal(i_sMinimalKeys, string.Join(",", minimal.Keys.OrderBy(k => k, StringComparer.Ordinal)));
            // e is 1 after a single send of each event.
            Assert.Equal(1, full["e"]);
        }
    }
}
