/*
 * Tests PushNotificationsManager and its permission schedules. GamePushManager exposes the chosen
 * schedule and adds an OnSceneLoaded schedule keyed to the "Shop" scene. StartManager picks a
 * schedule by name and runs a frame; Signal produces each schedule's trigger by loading Shop or
 * sending a SessionStart or MainSceneLoaded event. The tests check when a schedule clears, that an
 * ask closes it, the deferred gaps, persistence across a quit, and which popup button starts
 * OneSignal.
 */
using System.IO;
using UnityEngine;
using UnityShared.Analytics;
using UnityShared.IO;
using UnityShared.PushNotifications;
using Xunit;

namespace Tests
{
    public class SharedPushTests : EngineTest
    {
        /// <summary>
        /// Kept as a double so hours * DAY / 24 is computed in floating point; for example, 72
        /// hours gives exactly 3 * DAY.
        /// </summary>
        private const double DAY = 24 * 60 * 60;

        /// <summary>
        /// A game's manager: shows its schedule and adds a scene-name schedule for "OnSceneLoaded".
        /// </summary>
        private class GamePushManager : PushNotificationsManager
        {
            public PushNotifPermissionRequestMethod Schedule => m_permissionRequestMethod;

            protected override PushNotifPermissionRequestMethod CreatePermissionRequestType(string i_key)
            {
                // Keys other than OnSceneLoaded fall through to the base manager's choice of
                // schedule.
                return i_key == "OnSceneLoaded" ? new PushNotifPermissionRequestMethod_OnSceneLoaded("Shop") : base.CreatePermissionRequestType(i_key);
            }
        }

        private static GamePushManager StartManager(string i_sMode)
        {
            GamePushManager push = new GameObject("Push").AddComponent<GamePushManager>();
            // Both settings are made before Frame(), since the Immediate test expects the service
            // running after that single frame.
            push.Use_OneSignal = true;
            push.PermissionRequestType = i_sMode;
            Frame();
            return push;
        }

        private static void Signal(string i_sMode)
        {
            if (i_sMode == "OnSceneLoaded")
            {
                EngineHost.BeginScene("Shop");
                EngineHost.LoadScene();
            }
            else
            {
                // OnSessionStart maps to a SessionStart event and the deferred mode to
                // MainSceneLoaded. Both go through AnalyticsManager, whose built events the
                // schedules hear as build listeners.
                AnalyticsManager.Get().SendEvent(new GenericEvent(i_sMode == "OnSessionStart" ? "SessionStart" : "MainSceneLoaded"));
            }
        }

        [Fact]
        public void ImmediateModeStartsThePushServiceAndItsScheduleOutlivesAQuit_ADamagedFileIsReplaced()
        {
            string dir = MyGameFileSystem.Get().GetFullPath_PushNotificationsDir();
            Directory.CreateDirectory(dir);
            // A damaged schedule file is placed first. A fresh schedule that is clear to ask shows
            // the file was replaced rather than breaking startup.
            File.WriteAllText(dir + "/PermissionRequestData.ser", "damaged");
            GamePushManager first = StartManager("Immediate");
            bool startedOnFirstFrame = Log.Contains("push notification service OneSignal running");
            bool freshSchedule = first.Schedule.IsClearToAskUserForPermission();
            // The recorded ask is saved across the quit, so the second manager reads 1 ask and is
            // no longer clear to ask.
            first.Schedule.PlayerWasAskedForPermission(HelperUtils.UnixTimeStamp());
            EngineHost.SendApplicationQuit();
            // The first manager is destroyed and a frame passes, so the second one starts alone.
            Object.Destroy(first.gameObject);
            Frame();

            GamePushManager second = StartManager("Immediate");

            Assert.True(startedOnFirstFrame);
            Assert.True(freshSchedule);
            Assert.Equal(1, second.Schedule.GetNumTimesUserWasAskedToGivePermission());
            Assert.False(second.Schedule.IsClearToAskUserForPermission());
        }

        [Theory]
        [InlineData("OnSessionStart")]
        [InlineData("DeferredMode_DayOneDayFourDayEight")]
        [InlineData("OnSceneLoaded")]
        public void EachScheduleBecomesClearOnItsOwnSignalAndAnAskClearsIt(string i_sMode)
        {
            GamePushManager push = StartManager(i_sMode);
            // Every other schedule's signal is sent first, so a schedule that cleared on the wrong
            // trigger fails the before check.
            foreach (string other in new[] { "OnSessionStart", "DeferredMode_DayOneDayFourDayEight", "OnSceneLoaded" })
            {
                if (other != i_sMode)
                {
                    Signal(other);
                }
            }
            bool clearBeforeItsSignal = push.Schedule.IsClearToAskUserForPermission();
            Signal(i_sMode);
            bool clearAfterItsSignal = push.Schedule.IsClearToAskUserForPermission();
            push.Schedule.PlayerWasAskedForPermission(HelperUtils.UnixTimeStamp());

            Assert.False(clearBeforeItsSignal);
            Assert.True(clearAfterItsSignal);
            Assert.False(push.Schedule.IsClearToAskUserForPermission());
            Assert.Equal(1, push.Schedule.GetNumTimesUserWasAskedToGivePermission());
        }

        [Theory]
        [InlineData(71, 95, false, false)]
        [InlineData(72, 96, true, true)]
        public void TheDeferredScheduleWaitsThreeThenFourDaysAfterEachAsk(int i_secondGapHours, int i_thirdGapHours, bool i_secondClear, bool i_thirdClear)
        {
            // Built directly, with no manager, and fed ask times placed in the past relative to
            // now. 71 and 95 hours fall just short of the 3- and 4-day waits, while 72 and 96 meet
            // them exactly. After the third ask the schedule stays closed even 30 days on.
            PushNotifPermissionRequestMethod_DeferredMode_DayOneDayFourDayEight schedule = new PushNotifPermissionRequestMethod_DeferredMode_DayOneDayFourDayEight();
            GenericEvent mainSceneLoaded = new GenericEvent("MainSceneLoaded");
            double now = HelperUtils.UnixTimeStamp();

            schedule.PlayerWasAskedForPermission(now - i_secondGapHours * DAY / 24);
            schedule.AnalyticEventWasBuilt(mainSceneLoaded);
            bool secondClear = schedule.IsClearToAskUserForPermission();
            schedule.PlayerWasAskedForPermission(now - i_thirdGapHours * DAY / 24);
            schedule.AnalyticEventWasBuilt(mainSceneLoaded);
            bool thirdClear = schedule.IsClearToAskUserForPermission();
            schedule.PlayerWasAskedForPermission(now - 30 * DAY);
            schedule.AnalyticEventWasBuilt(mainSceneLoaded);

            Assert.Equal(i_secondClear, secondClear);
            Assert.Equal(i_thirdClear, thirdClear);
            Assert.False(schedule.IsClearToAskUserForPermission());
        }

        [Theory]
        [InlineData("Allow", true)]
        [InlineData("Later", false)]
        [InlineData("Cancel", false)]
        public void OnlyThePopupsAllowStartsThePushService(string i_sButton, bool i_bStarts)
        {
            GamePushManager push = StartManager("OnSessionStart");
            // Registering the manager as the popup's listener lets the pressed button reach it.
            InGamePushNotifPermissionPopup popup = new GameObject("Popup").AddComponent<InGamePushNotifPermissionPopup>();
            popup.Register_PushNotifPermissionInGamePopupListener("push", push);

            // Each button handler is called by reflection from its name. Only Allow starts
            // OneSignal, while every button hides the popup.
            popup.GetType().GetMethod("ButtonWasPressed_" + i_sButton).Invoke(popup, null);

            Assert.Equal(i_bStarts, Log.Contains("push notification service OneSignal running"));
            Assert.False(popup.gameObject.activeSelf);
        }
    }
}
