using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

namespace Tests
{
    public class GameFlowTests : GameTest
    {
        [Fact]
        public void ARunBanksDonutsSavesTheBestAndRestartsBehindAnAd()
        {
            Save.SetBool(ESaveDataKeyBool.FTUEset, true);
            BuildGame();
            StartRun();
            UI_CoinCounterManager tCounter = m_tUI.m_tCoinCounterManager;

            Hit("Donut");
            Assert.Equal(1, Save.GetInt(ESaveDataKeyInt.Coins));
            Assert.Equal(0, tCounter.inGameCurrentSoftCurrency);
            Run(5);
            Assert.Equal("1", tCounter.text.text);

            Hit("Caravan");
            Hit("Granny");
            Assert.Equal(EScreenType.GameOver, m_tUI.m_eCurrentScreen);
            Assert.Equal(1, Save.GetInt(ESaveDataKeyInt.BestScore));
            Assert.Equal("1", m_tLogic.BestScoreText.text);
            Assert.Equal(1, Save.GetInt(ESaveDataKeyInt.Mission));
            Assert.Contains("Analytics.CustomEvent Game End {Caravans Smashed=1, Donuts Collected=1}", Log);

            m_tUI.RestartGame();
            Frame();
            Assert.Equal(EScreenType.CoreGame, m_tUI.m_eCurrentScreen);
            Assert.Equal("0", tCounter.text.text);
            Assert.Null(Object.FindObjectOfType<ExplosionPrefabs>());
        }

        [Theory]
        [InlineData(ShowResult.Finished, EScreenType.CoreGame, 0)]
        [InlineData(ShowResult.Skipped, EScreenType.GameOver, 1)]
        public void TheExtraChanceAdResumesTheRunOnlyWhenWatched(ShowResult i_eResult, EScreenType i_eScreen, int i_iMission)
        {
            Save.SetBool(ESaveDataKeyBool.FTUEset, true);
            BuildGame();
            StartRun();
            for (int i = 0; i < 3; ++i)
            {
                Hit("Donut");
            }
            Hit("Granny");
            Assert.Equal(EScreenType.WatchAd, m_tUI.m_eCurrentScreen);

            Advertisement.SetShowResult(i_eResult);
            m_tUI.WatchAdForExtraChance();

            Assert.Equal(i_eScreen, m_tUI.m_eCurrentScreen);
            Assert.Equal(i_eResult != ShowResult.Finished, m_tLogic.bGameOver);
            Assert.Equal(i_eResult == ShowResult.Finished, Log.Contains("Analytics.CustomEvent Extra Chance"));
            Assert.Equal(i_iMission, Save.GetInt(ESaveDataKeyInt.Mission));
        }

        [Fact]
        public void TheTutorialDriftsThenSmashesThenHandsOverToNormalRuns()
        {
            BuildGame();
            m_tFtue.FtueDriftTime = 0.1f;
            m_tFtue.FtueCaravansToSmash = 1;
            StartRun();
            Assert.Equal(EScreenType.FTUE, m_tUI.m_eCurrentScreen);

            m_tFtue.RestartFTUE();
            Assert.Contains("Analytics.CustomEvent FTUE Fail Drift {Drift Retries=1, Seconds Done=0}", Log);
            Tap();
            while (m_tFtue.currentFTUEstate == FTUEController.FTUEstate.e_Drift)
            {
                Frame();
            }
            Frame();
            Assert.Single(m_tLogic.caravanList);
            Assert.True(m_tFtue.caravanLabel.activeSelf);

            m_tLogic.CollideWith(m_tLogic.caravanList[0], true);
            Assert.Equal(FTUEController.FTUEstate.e_Finished, m_tFtue.currentFTUEstate);
            Assert.True(Save.GetBool(ESaveDataKeyBool.FTUEset));
            Assert.False(m_tFtue.caravanLabel.activeSelf);

            m_tFtue.RestartFTUE();
            Assert.Equal(EScreenType.CoreGame, m_tUI.m_eCurrentScreen);
            Assert.False(m_tLogic.bFtueActive);
        }

        [Fact]
        public void TheShopGrowsBrowsesPicksAndPutsAwayCars()
        {
            BuildGame();
            UI_CharacterStoreManager tStore = m_tLogic.CharacterStoreManager;

            tStore.OpenStore();
            Assert.Equal(EScreenType.CharacterStore, m_tUI.m_eCurrentScreen);
            Assert.InRange(m_tLogic.currentShopCar.transform.localScale.x, 0f, 0.5f);
            for (int i = 0; i < 20; ++i)
            {
                Frame();
            }
            Assert.Equal(2f, m_tLogic.currentShopCar.transform.localScale.x);

            tStore.PreviousCar();
            Assert.Equal("Horse1", m_tLogic.currentShopCar.name);
            tStore.PickCar();
            Assert.Equal(1, Save.GetInt(ESaveDataKeyInt.CurrentCar));

            tStore.CloseStore();
            for (int i = 0; i < 20; ++i)
            {
                Frame();
            }
            Assert.Equal(EScreenType.TapToStart, m_tUI.m_eCurrentScreen);
            Assert.True(m_tLogic.currentShopCar == null);
            Assert.False(m_tLogic.shopCarCamera.activeSelf);
        }
    }
}
