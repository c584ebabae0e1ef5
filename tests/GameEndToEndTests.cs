/*
 * End-to-end tests launch the game's scene through GameHost and drive it with typed command lines.
 * They assert on TheLogic and UI_Controller instances, the save store, members the host reads by
 * name, and the log. Each test writes any save values first, since launching reads them, and then
 * calls Launch or StartRun. Do hands every ';'-separated part to the host and fails the test if
 * the output reports an error. TAP, SMASH, DONUT and GRANNY are the reused command strings for the
 * common moves of a run.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityShared.AchievementsSystem;
using UnityShared.IO;
using UnityShared.SocialFeature;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The game as the start runs it: the example's scene, driven by the host's typed commands.
    /// </summary>
    public class GameEndToEndTests : GameTest
    {
        // A fresh touch; a caravan come in and smashed; a donut and a granny spawned and hit.
        private const string TAP = "frames 1; hold 1";
        /// <summary>
        /// hold 130 gives the run time before the click spawns a caravan, and the hit command then
        /// strikes it.
        /// </summary>
        private const string SMASH = "hold 130; click TheLogic.SpawnNew e_Caravan; hit Caravan";
        private const string DONUT = "click TheLogic.SpawnNew e_Donut; hit Donut";
        private const string GRANNY = "click TheLogic.SpawnNew e_Granny; hit Granny";

        /// <summary>
        /// Set by Launch, and used by Do and ReadMember, so every test launches first.
        /// </summary>
        private GameHost m_tHost;

        private static TheLogic Logic => TheLogic.Instance;
        private static EScreenType Screen => UI_Controller.Instance.m_eCurrentScreen;
        private static FTUEController Ftue => Logic.ftueCont;

        private void Launch(bool i_bTutorialDone = true)
        {
            // Written before the launch, which reads it: false sends the first run into the
            // tutorial (FTUE screen) instead of CoreGame.
            Save.SetBool(ESaveDataKeyBool.FTUEset, i_bTutorialDone);
            m_tHost = GameHost.Launch(m_sDataPath, 7);
        }

        private void StartRun(bool i_bTutorialDone = true)
        {
            Launch(i_bTutorialDone);
            Do("click FTUEController.CheckToShowFTUE", TAP);
        }

        // Command lines, or several in one joined by ';'. None may fail.
        private void Do(params string[] i_tLines)
        {
            StringWriter tOut = new StringWriter();
            // Each argument may hold several commands. An empty string yields a single empty line,
            // which the tutorial test uses to pass no input.
            foreach (string sLine in i_tLines.SelectMany(s => s.Split(';')))
            {
                m_tHost.Run(sLine, tOut);
            }
            // The output of all lines is collected and checked once at the end, so a failing
            // command fails the test even though later lines still run.
            Assert.DoesNotContain("error:", tOut.ToString());
        }

        private int Stat(ESaveDataKeyMission i_eStat)
        {
            // The host reads the mission manager's stats array by name, and each
            // ESaveDataKeyMission value is an index into it.
            return ((int[])m_tHost.ReadMember("UI_MissionManager.m_iStats"))[(int)i_eStat];
        }

        private static int SavedProgress(AchievementTypeID i_tType)
        {
            string sSaved = Save.GetString(ESaveDataKeyString.AchievementsSerialised, "");
            // The read flag is discarded, so callers use this only after a game end or a long
            // enough run has stored the achievements.
            return MyGameFileSystem.Get().DeserialiseFromBinString<AchievementCollection>(sSaved, out bool _).GetAchievement(i_tType).GetStepProgress();
        }

        [Fact]
        public void TheLaunchShowsTapToStartWithTheSavedCarAndBestAndSendsAppOpened()
        {
            // Saved before Launch, which reads them: car index 2 comes up as the Muscle car, the
            // best as 5, and the 7 coins as Donuts=7 in App Opened.
            Save.SetInt(ESaveDataKeyInt.CurrentCar, 2);
            Save.SetInt(ESaveDataKeyInt.BestScore, 5);
            Save.SetInt(ESaveDataKeyInt.Coins, 7);
            Launch();

            Assert.Equal(EScreenType.TapToStart, Screen);
            Assert.Equal("Muscle", Logic.CurrentCarController.m_sName);
            // The chosen car is parented under TheCar.
            Assert.Equal(Logic.TheCar.transform, Logic.CurrentCar.transform.parent);
            Assert.Equal(5, Logic.BestScore);
            Assert.Contains("Analytics.CustomEvent App Opened {Donuts=7, ", Log);
        }

        [Fact]
        public void TheSceneStartsOneSignalAndSignsThePlayerIn()
        {
            Launch();
            Assert.Contains("Started OneSignal", Log);

            Do("click SocialManager.AuthenticateUser");

            SocialManager tSocial = Object.FindObjectOfType<SocialManager>();
            Assert.True(tSocial.IsLoggedIn());
            Assert.Equal("Player", tSocial.GetLoggedInLocalUsername());
        }

        [Theory]
        [InlineData(false, EScreenType.FTUE)]
        [InlineData(true, EScreenType.CoreGame)]
        public void ARunStartsAsTheTutorialUntilItIsDone(bool i_bTutorialDone, EScreenType i_eScreen)
        {
            StartRun(i_bTutorialDone);

            Assert.Equal(i_eScreen, Screen);
            Assert.Equal(!i_bTutorialDone, Logic.bFtueActive);
            Assert.Equal(!i_bTutorialDone, Logic.tapToStartAnim.activeSelf);
            // Six barrels are laid out whether or not the tutorial runs.
            Assert.Equal(6, Logic.barrelList.Count);
        }

        [Fact]
        public void HoldingSteersInAndReleasingDriftsOut()
        {
            StartRun();
            // This is x before any hold: holding lowers it toward minMovementIn, and releasing
            // lets it grow again.
            float fStart = Logic.Ball.transform.localPosition.x;

            Do("hold 30");
            float fIn = Logic.Ball.transform.localPosition.x;
            Do("frames 50");

            // After 30 held frames, x has moved in by at least 0.1 without passing minMovementIn;
            // 50 free frames then carry it out by more than 0.1.
            Assert.InRange(fIn, Logic.minMovementIn, fStart - 0.1f);
            Assert.True(Logic.Ball.transform.localPosition.x > fIn + 0.1f);
        }

        [Fact]
        public void DonutsGranniesAndWavesOfCaravansSpawnOverTime()
        {
            StartRun();

            // 720 held frames are long enough for donuts, grannies and the first caravan wave,
            // which ends in an intermission.
            Do("hold 720");
            Assert.NotEmpty(Logic.donutList);
            Assert.NotEmpty(Logic.grannyList);
            // The first wave is three caravans at wave 0's speed, then a break.
            Assert.All(Logic.caravanList, c => Assert.Equal(2f, c.GetComponent<CaravanController>().Speed));
            Assert.Equal(3, Logic.caravanList.Count);
            Assert.True(Logic.bIntermissionTriggered);

            // 600 more frames bring the next wave, with its caravans now at speed 3.
            Do("hold 600");
            Assert.Equal(3f, Logic.caravanList.Last().GetComponent<CaravanController>().Speed);
        }

        [Fact]
        public void ADonutIsBankedAndCountedUpOnTheRun()
        {
            StartRun();

            Do(DONUT);
            // The donut is banked in the save at once, while the in-run counter still shows 0
            // until later frames count it up.
            Assert.Equal(1, Save.GetInt(ESaveDataKeyInt.Coins));
            Assert.Equal(0, UI_Controller.Instance.m_tCoinCounterManager.inGameCurrentSoftCurrency);
            Do("hold 5");

            // Five frames later the counter text reads 1 and the donut is gone; both the per-run
            // and the total donut stats have counted it.
            Assert.Equal("1", UI_Controller.Instance.m_tCoinCounterManager.text.text);
            Assert.Empty(Logic.donutList);
            Assert.Equal(1, Stat(ESaveDataKeyMission.DonutsHit));
            Assert.Equal(1, Stat(ESaveDataKeyMission.TotalDonutsHit));
        }

        [Fact]
        public void ASmashedCaravanScoresAndLeavesDebris()
        {
            StartRun();

            Do(SMASH);

            // One smashed caravan scores 1, and the explosion object found afterwards is its
            // debris.
            Assert.Equal(1, Logic.Score);
            Assert.Equal("1", Logic.ScoreText.text);
            Assert.Equal(1, Stat(ESaveDataKeyMission.CaravansHit));
            Assert.Empty(Logic.caravanList);
            Assert.NotNull(Object.FindObjectOfType<ExplosionPrefabs>());
        }

        /// <summary>
        /// The star follows the best in distance scoring, the only mode that looks for it during a run.
        /// </summary>
        [Fact]
        public void DrivingPastTheBestDistanceLightsTheBestScoreStar()
        {
            Launch();
            // Set after the launch and before the run starts. With no best set by this test, 30
            // held frames of driving pass it, and the score text is shown in metres.
            Logic.bDistanceScore = true;

            Do("click FTUEController.CheckToShowFTUE", TAP, "hold 30");

            Assert.True(Logic.BestScoreStar.activeSelf);
            Assert.EndsWith("m", Logic.ScoreText.text);
        }

        [Fact]
        public void AHitBaddyLeavesAChalkOutline()
        {
            StartRun();
            // The 30 frames run before the position is taken, so the outline is compared with
            // where the baddy stood when it was hit.
            Do("click TheLogic.SpawnNew e_Baddy", "hold 30");
            Vector3 tWhere = Logic.baddyList[0].transform.position;

            Do("hit Baddy");

            // The baddy is removed without ending the run, and it counts in both robber stats.
            Assert.Empty(Logic.baddyList);
            Assert.Equal(tWhere, Logic.chalkList.Single().transform.position);
            Assert.Equal(1, Stat(ESaveDataKeyMission.RobbersHit));
            Assert.Equal(1, Stat(ESaveDataKeyMission.TotalRobbersHit));
            Assert.False(Logic.bGameOver);
        }

        // The middle hit names no reason, so its text is left as it was.
        [Theory]
        [InlineData(GRANNY, "GOgranny")]
        [InlineData("hit Barrel", "GOgranny")]
        [InlineData("frames 120", "GOboundry")]
        [InlineData("click TheLogic.TriggerMiddleGameOver; frames 150", null)]
        public void EachHazardEndsTheRunWithItsText(string i_sCommands, string i_sTexts)
        {
            StartRun();

            // The barrel shares the granny texts. 120 frames with no hold let the car drift out to
            // the boundary, and the middle hit gets 150 frames to reach the game-over screen.
            Do(i_sCommands);

            Assert.Equal(EScreenType.GameOver, Screen);
            Assert.True(Logic.bGameOver);
            if (i_sTexts != null)
            {
                // The shown explanation has to be one of the strings in the TheLogic array that
                // the case names.
                Assert.Contains(Logic.GOexplain.text, (string[])m_tHost.ReadMember("TheLogic." + i_sTexts));
            }
            // The production office appears only with a named reason, so not for the middle hit.
            Assert.Equal(i_sTexts != null, Logic.productionOffice.activeSelf);
        }

        [Fact]
        public void AMiddleHitEndsTheRunOnceAndTheNextRunSteers()
        {
            StartRun();

            Do("click TheLogic.TriggerMiddleGameOver; frames 150");
            // The 150 frames after the middle hit still log exactly one Game End event.
            Assert.Single(Log.Split('\n'), s => s.Contains("Analytics.CustomEvent Game End"));

            Do("click UI_Controller.RestartGame", TAP);
            // This is x after the restart tap; 10 held frames must lower it, which shows that
            // steering works again.
            float fOut = Logic.Ball.transform.localPosition.x;
            Do("hold 10");
            Assert.True(Logic.Ball.transform.localPosition.x < fOut);
        }

        /// <summary>
        /// With three donuts and the rewarded video ready, the granny's hit offers the video and
        /// leaves the mission at 0. With the video not ready, or with only two donuts, the run goes
        /// to GameOver and mission 1 is saved.
        /// </summary>
        [Theory]
        [InlineData(3, true, EScreenType.WatchAd, 0)]
        [InlineData(3, false, EScreenType.GameOver, 1)]
        [InlineData(2, true, EScreenType.GameOver, 1)]
        public void GameOverOffersTheVideoOrANewMissionAndSavesTheRun(int i_iDonuts, bool i_bAdReady, EScreenType i_eScreen, int i_iMission)
        {
            StartRun();
            Advertisement.SetReady("rewardedVideo", i_bAdReady);

            // The smash scores 1, which becomes the saved best and the best text; the caravan
            // count goes into Game End and the Caravancarnage achievement.
            Do(SMASH);
            Do(Enumerable.Repeat(DONUT, i_iDonuts).ToArray());
            Do(GRANNY);

            Assert.Equal(i_eScreen, Screen);
            Assert.Equal(i_iMission, Save.GetInt(ESaveDataKeyInt.Mission));
            Assert.Equal(1, Save.GetInt(ESaveDataKeyInt.BestScore));
            Assert.Equal("1", Logic.BestScoreText.text);
            Assert.Contains("Analytics.CustomEvent Game End {Caravans Smashed=1, Donuts Collected=" + i_iDonuts + "}", Log);
            Assert.Equal(1, SavedProgress(TG_AchievementTypeIDs.Caravancarnage));
        }

        [Theory]
        [InlineData(true, "Advertisement.Show video: Finished")]
        [InlineData(false, "Failed to show interstitial as it wasn't ready.")]
        public void RestartClearsTheRunBehindAnInterstitial(bool i_bAdReady, string i_sAdLog)
        {
            StartRun();
            Do(SMASH, DONUT, GRANNY);
            // Whether the interstitial placement is ready decides which of the two log lines the
            // restart writes.
            Advertisement.SetReady("video", i_bAdReady);

            // One frame after the restart, the run is reset: score, coin text and grannies are
            // cleared, the debris is gone and the tap-to-start hint shows again.
            Do("click UI_Controller.RestartGame", "frames 1");

            Assert.Contains(i_sAdLog, Log);
            Assert.Equal(EScreenType.CoreGame, Screen);
            Assert.False(Logic.bGameOver);
            Assert.Equal(0, Logic.Score);
            Assert.Equal("0", UI_Controller.Instance.m_tCoinCounterManager.text.text);
            Assert.Empty(Logic.grannyList);
            Assert.Null(Object.FindObjectOfType<ExplosionPrefabs>());
            Assert.True(Logic.tapToStartAnim.activeSelf);
        }

        [Theory]
        [InlineData(ShowResult.Finished, EScreenType.CoreGame, 0)]
        [InlineData(ShowResult.Skipped, EScreenType.GameOver, 1)]
        public void TheExtraChanceVideoResumesTheRunOnlyWhenWatched(ShowResult i_eResult, EScreenType i_eScreen, int i_iMission)
        {
            StartRun();
            // Three donuts are collected so that the granny's hit offers the extra-chance video.
            Do(DONUT, DONUT, DONUT, GRANNY);
            // Sets the result that the next shown video reports.
            Advertisement.SetShowResult(i_eResult);
            float fPlayed = Logic.timePlaying;

            Do("click UI_Controller.WatchAdForExtraChance");

            bool bWatched = i_eResult == ShowResult.Finished;
            Assert.Equal(i_eScreen, Screen);
            Assert.Equal(!bWatched, Logic.bGameOver);
            // A finished video resumes the run with the granny cleared and logs Extra Chance; a
            // skipped one leaves the game over.
            Assert.Equal(bWatched, Log.Contains("Analytics.CustomEvent Extra Chance"));
            Assert.Equal(bWatched, Logic.grannyList.Count == 0);
            // The run waits, paused, for a tap.
            Do("click TheLogic.UnPauseGame", "hold 10");
            Assert.Equal(bWatched, Logic.timePlaying > fPlayed);
            // The three collected donuts stay on the counter either way, and only a skipped video
            // moves the mission on to 1.
            Assert.Equal(3, UI_Controller.Instance.m_tCoinCounterManager.inGameCurrentSoftCurrency);
            Assert.Equal(i_iMission, Save.GetInt(ESaveDataKeyInt.Mission));
        }

        [Fact]
        public void PausingShowsThePauseScreenAndItsButtonGoesBackToTheGame()
        {
            Launch();
            // Suspending at TapToStart is logged with that screen but shows no pause screen.
            Do("pause", "resume");
            Assert.Contains("Analytics.CustomEvent App Suspend {Screen=TapToStart}", Log);
            Assert.Equal(EScreenType.TapToStart, Screen);

            // In a run, a pause shows the pause screen after one frame, and the rotating bar
            // stands still through 10 held frames.
            Do("click FTUEController.CheckToShowFTUE", TAP, "pause", "frames 1");
            Assert.Contains("Analytics.CustomEvent App Suspend {Screen=CoreGame}", Log);
            Assert.Equal(EScreenType.PauseScreen, Screen);
            Quaternion tBar = Logic.RotatingBar.transform.rotation;
            Do("hold 10");
            Assert.Equal(tBar, Logic.RotatingBar.transform.rotation);

            // Leaving the pause takes the button, the resume and an unpause; only after all three
            // do held frames turn the bar again.
            Do("click PauseScreenAnimation.GoToGame", "resume", "click TheLogic.UnPauseGame", "hold 10");
            Assert.Equal(EScreenType.CoreGame, Screen);
            Assert.False(UI_Controller.Instance.m_tScreenManager.GetScreen(EScreenType.PauseScreen).gameObject.activeSelf);
            Assert.NotEqual(tBar, Logic.RotatingBar.transform.rotation);
        }

        // Mission 1 wants 10 donuts in one run (reward 10), mission 3 wants 50 in total (reward 30).
        [Theory]
        [InlineData(1, 6, false, 0)]
        [InlineData(3, 25, true, 30)]
        public void MissionsCountWithinARunOrInTotalAndPayTheirReward(int i_iMission, int i_iDonutsPerRun, bool i_bCompletes, int i_iReward)
        {
            // At 6 per run, mission 1 never sees 10 donuts in one run, though 12 are collected in
            // all. Mission 3 reaches its 50 when the second run adds 25 to the first 25.
            Save.SetInt(ESaveDataKeyInt.Mission, i_iMission);
            StartRun();
            // Without the rewarded video, the granny ends each run straight at GameOver, so the
            // restart button can follow.
            Advertisement.SetReady("rewardedVideo", false);

            for (int iRun = 0; iRun < 2; ++iRun)
            {
                if (iRun > 0)
                {
                    Do("click UI_Controller.RestartGame", TAP);
                }
                Do(Enumerable.Repeat(DONUT, i_iDonutsPerRun).ToArray());
                Do("hold 40");
                // Checked after 40 frames and before the granny ends the run: a completed mission
                // shows only during the second run.
                Assert.Equal(i_bCompletes && iRun > 0, UI_Controller.Instance.m_tMissionManager.bMissionCompleted);
                Do(GRANNY);
            }

            // Coins are every donut plus the reward: 2 × 6 + 0 = 12 for mission 1, and 2 × 25 + 30
            // = 80 for mission 3, which also moves the mission on to 4.
            Assert.Equal(2 * i_iDonutsPerRun + i_iReward, Save.GetInt(ESaveDataKeyInt.Coins));
            Assert.Equal(i_bCompletes ? i_iMission + 1 : i_iMission, Save.GetInt(ESaveDataKeyInt.Mission));
            Assert.False(UI_Controller.Instance.m_tMissionManager.bMissionCompleted);
        }

        // The drift stage lasts 10 s; then caravans come one at a time. Drifting out fails a stage.
        [Theory]
        [InlineData("", "FTUE Fail Drift {Drift Retries=1, Seconds Done=1}", FTUEController.FTUEstate.e_Drift)]
        [InlineData("hold 610; hit Caravan", "FTUE Fail Caravan Smash {Caravans Smashed=1, Smash Retries=1}", FTUEController.FTUEstate.e_Smash)]
        public void AFailedTutorialStageIsReportedAndPlayedAgain(string i_sPlay, string i_sEvent, FTUEController.FTUEstate i_eStage)
        {
            // With no input, the car drifts out with one second of the drift stage done. After
            // hold 610 the smash stage has begun, one caravan is hit, and the drift out then fails
            // that stage. Either way 180 frames follow and the same stage starts again without a
            // game over.
            StartRun(false);

            Do(i_sPlay, "frames 180");

            Assert.Contains("Analytics.CustomEvent " + i_sEvent, Log);
            Assert.Equal(i_eStage, Ftue.currentFTUEstate);
            Assert.Equal(EScreenType.FTUE, Screen);
            Assert.False(Logic.bGameOver);
            Assert.Equal(0, Logic.Score);
            Assert.True(Logic.tapToStartAnim.activeSelf);
        }

        [Fact]
        public void TheTutorialDriftsThenSmashesThenHandsOverToNormalRuns()
        {
            StartRun(false);

            // 610 held frames outlast the 10-second drift stage, so the smash stage has begun with
            // its single caravan and its label.
            Do("hold 610");
            Assert.Equal(FTUEController.FTUEstate.e_Smash, Ftue.currentFTUEstate);
            Assert.Single(Logic.caravanList);
            Assert.True(Ftue.caravanLabel.activeSelf);

            // Three caravans hit one held frame apart finish the tutorial and save it as done.
            Do("hit Caravan; hold 1; hit Caravan; hold 1; hit Caravan");
            Assert.Equal(FTUEController.FTUEstate.e_Finished, Ftue.currentFTUEstate);
            Assert.True(Save.GetBool(ESaveDataKeyBool.FTUEset));
            Assert.False(Ftue.caravanLabel.activeSelf);

            // Drifting out of the finished tutorial starts a normal run.
            Do("frames 180");
            Assert.Equal(EScreenType.CoreGame, Screen);
            Assert.False(Logic.bFtueActive);
        }

        [Fact]
        public void TheShopSellsTheNextCarForCoinsWhichCanThenBePicked()
        {
            // 130 coins cover one purchase: the price of 100 leaves the 30 checked after
            // BuyGatcha.
            Save.SetInt(ESaveDataKeyInt.Coins, 130);
            Launch();

            Do("click UI_CharacterStoreManager.OpenStore");
            Assert.Equal(EScreenType.CharacterStore, Screen);
            Assert.Equal("Banger", Logic.currentShopCar.name);
            // The shop car starts nearly unscaled and grows to full size within 30 frames while it
            // turns.
            Assert.InRange(Logic.currentShopCar.transform.localScale.x, 0f, 0.1f);
            Do("frames 30");
            Assert.Equal(1f, Logic.currentShopCar.transform.localScale.x);
            Assert.NotEqual(Quaternion.identity, Logic.currentShopCar.transform.localRotation);

            Do("click UI_CharacterStoreManager.BuyGatcha");
            Assert.Equal(30, Save.GetInt(ESaveDataKeyInt.Coins));
            Assert.Equal(1, Save.GetInt(ESaveDataKeyInt.CurrentGatchaIndex));
            Assert.Equal("Hatchback", Logic.currentShopCar.name);
            // Exactly one CarUnlocked event is logged, with two cars owned: the first car and the
            // Hatchback.
            Assert.Single(Log.Split('\n'), s => s.Contains("Analytics.CustomEvent CarUnlocked {CarsOwned=2, ID=Hatchback, Type=Gatcha}"));
            // These frames give the achievement save timer enough time to run out before the
            // progress is read.
            Do("frames 7200");
            Assert.Equal(1, SavedProgress(TG_AchievementTypeIDs.Unlock1));

            Do("click UI_CharacterStoreManager.PickCar");
            Assert.Equal("Hatchback", Logic.CurrentCarController.m_sName);
            Assert.Equal(1, Save.GetInt(ESaveDataKeyInt.CurrentCar));

            // Closing the store returns to TapToStart after 30 frames and removes the shop car and
            // its camera.
            Do("click UI_CharacterStoreManager.CloseStore", "frames 30");
            Assert.Equal(EScreenType.TapToStart, Screen);
            Assert.True(Logic.currentShopCar == null);
            Assert.False(Logic.shopCarCamera.activeSelf);
        }

        [Fact]
        public void TheShopSellsNothingWithoutTheCoinsOrACarLeftAndPicksNoLockedCar()
        {
            // 99 coins are one short of the 100 the purchase takes, so nothing is bought.
            Save.SetInt(ESaveDataKeyInt.Coins, 99);
            Launch();

            Do("click UI_CharacterStoreManager.OpenStore", "click UI_CharacterStoreManager.BuyGatcha");
            Assert.Equal(99, Save.GetInt(ESaveDataKeyInt.Coins));
            Assert.Equal(0, Save.GetInt(ESaveDataKeyInt.CurrentGatchaIndex));
            Assert.Equal("Banger", Logic.currentShopCar.name);

            // NextCar moves to a car that is not yet owned, so PickCar leaves the current car as
            // it was.
            Do("click UI_CharacterStoreManager.NextCar", "click UI_CharacterStoreManager.PickCar");
            Assert.Equal("Banger", Logic.CurrentCarController.m_sName);
            Assert.Equal(0, Save.GetInt(ESaveDataKeyInt.CurrentCar));

            // A gatcha index of 2 leaves no car to sell here, so even 1000 coins buy nothing and
            // no CarUnlocked is logged.
            Save.SetInt(ESaveDataKeyInt.CurrentGatchaIndex, 2);
            Save.SetInt(ESaveDataKeyInt.Coins, 1000);
            Do("click UI_CharacterStoreManager.BuyGatcha");
            Assert.Equal(1000, Save.GetInt(ESaveDataKeyInt.Coins));
            Assert.DoesNotContain("CarUnlocked", Log);
        }

        [Fact]
        public void TheScreenshotIsWrittenAsAPng()
        {
            Launch();

            Do("click ScreenShotManager.TakeScreenShot");

            // The screenshot is written under the data path's Assets folder, and its first eight
            // bytes must be the PNG signature.
            byte[] tPng = File.ReadAllBytes(Path.Combine(m_sDataPath, "Assets", "Textures", "CarIcons", "screenshot.png"));
            Assert.Equal(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, tPng.Take(8));
            Assert.Contains("Screenshot has been done", Log);
        }
    }
}
