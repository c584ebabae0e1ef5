/*
 * Analytics events sent through AnalyticsManager drive a freshly initialised AchievementsManager,
 * and each test checks progress only as the save holds it. Saved reads the AchievementsSerialised
 * string and deserialises it into an AchievementCollection. A car unlock waits for the manager's
 * save timer, while a game end is stored at once. Clearing the SaveData singleton between two
 * managers stands for a new launch, which must read the stored progress back.
 */
using UnityShared.AchievementsSystem;
using UnityShared.AchievementsSystem.Achievements;
using UnityShared.Analytics;
using UnityShared.IO;
using Xunit;

namespace Tests
{
    public class GameAchievementsTests : GameTest
    {
        private AchievementsManager m_tManager;

        public GameAchievementsTests()
        {
            m_tManager = NewManager();
        }

        private static AchievementsManager NewManager()
        {
            AchievementsManager tManager = new AchievementsManager();
            tManager.Init();
            return tManager;
        }

        private static void SendGameEnd(int i_iDonuts, int i_iCaravans)
        {
            GameEndEvent tEvent = new GameEndEvent();
            tEvent.SetEndGameData(i_iDonuts, i_iCaravans);
            AnalyticsManager.Get().SendEvent(tEvent);
        }

        // The achievement as the save holds it, or null before any save.
        private static GenericAchievement Saved(AchievementTypeID i_tType)
        {
            string sSaved = Save.GetString(ESaveDataKeyString.AchievementsSerialised, "");
            AchievementCollection tSaved = MyGameFileSystem.Get().DeserialiseFromBinString<AchievementCollection>(sSaved, out bool bRead);
            return bRead ? tSaved.GetAchievement(i_tType) : null;
        }

        [Fact]
        public void CarUnlockMovesTheCarAchievementsOnAndWaitsForTheSaveTimer()
        {
            AnalyticsManager.Get().SendEvent(new CarUnlockedEvent("Horse1", "Car", 2));

            // 119 seconds are not yet enough to save, so nothing is stored and Saved finds no
            // collection; the next second, 120 in all, writes the progress.
            m_tManager.UpdateSaveTimer(119f);
            Assert.Null(Saved(TG_AchievementTypeIDs.Unlock1));

            m_tManager.UpdateSaveTimer(1f);
            Assert.True(Saved(TG_AchievementTypeIDs.Unlock1).IsCompleted());
            Assert.Equal(1, Saved(TG_AchievementTypeIDs.CarCollector).GetStepProgress());
            Assert.Equal(1, Saved(TG_AchievementTypeIDs.Carconnoisseur).GetStepProgress());
            Assert.False(Saved(TG_AchievementTypeIDs.CarCollector).IsCompleted());
        }

        /// <summary>
        /// The data lists caravans before donuts, while SendGameEnd takes donuts first. 12 caravans
        /// with 6 donuts complete both combos and 9 with 4 complete neither, yet both cases store
        /// the caravan count.
        /// </summary>
        [Theory]
        [InlineData(12, 6, true)]
        [InlineData(9, 4, false)]
        public void GameEndCountsOneRunAndIsSavedAtOnce(int i_iCaravans, int i_iDonuts, bool i_bCombos)
        {
            SendGameEnd(i_iDonuts, i_iCaravans);

            Assert.Equal(i_bCombos, Saved(TG_AchievementTypeIDs.Caravancombo).IsCompleted());
            Assert.Equal(i_bCombos, Saved(TG_AchievementTypeIDs.Donutdash).IsCompleted());
            Assert.Equal(i_iCaravans, Saved(TG_AchievementTypeIDs.Caravancarnage).GetStepProgress());
        }

        [Fact]
        public void ANewLaunchReadsTheProgressBackAndCountsOn()
        {
            SendGameEnd(6, 12);

            ResetStatic(typeof(UnityShared.Patterns.Singleton<SaveData>), "s_instance");
            m_tManager = NewManager();
            SendGameEnd(4, 9);

            // 12 caravans from the first launch plus 9 from the second give 21, and the combo
            // stays completed though the second run alone would not earn it.
            Assert.Equal(21, Saved(TG_AchievementTypeIDs.Caravancarnage).GetStepProgress());
            Assert.True(Saved(TG_AchievementTypeIDs.Caravancombo).IsCompleted());
        }
    }
}
