/*
 * Covers game rules outside analytics. It checks SaveData defaults for each key type and SaveData
 * values surviving a reset of the Singleton<SaveData> instance. It also checks that GameController
 * reaches the camera, coin, level and players added to the scene, and Epoch's whole-second
 * arithmetic. Each test starts from the fresh save data set up by GameTest.
 */
using System;
using UnityEngine;
using UnityShared.Patterns;
using Xunit;

namespace Tests
{
    public class GameRulesTests : GameTest
    {
        [Fact]
        public void SaveDataStartsFromItsDefaults()
        {
            // Vibrates is the one boolean expected to default to true. Every int and mission key
            // is walked through enum iteration, so added keys are covered without editing the
            // test.
            Assert.True(Save.GetBool(ESaveDataKeyBool.Vibrates));
            Assert.False(Save.GetBool(ESaveDataKeyBool.FTUEset));
            Assert.False(Save.GetBool(ESaveDataKeyBool.OwnsDoubler));
            foreach (ESaveDataKeyInt eKey in Enum.GetValues(typeof(ESaveDataKeyInt)))
            {
                Assert.Equal(0, Save.GetInt(eKey));
            }
            foreach (ESaveDataKeyMission eKey in Enum.GetValues(typeof(ESaveDataKeyMission)))
            {
                Assert.Equal(0, Save.GetMission(eKey));
            }
            Assert.Equal(0f, Save.GetFloat(ESaveDataKeyFloat.BestScore_Distance));
            // The second argument is returned when nothing is stored, so getting "none" back shows
            // no string was saved.
            Assert.Equal("none", Save.GetString(ESaveDataKeyString.AchievementsSerialised, "none"));
        }

        [Fact]
        public void SaveDataKeepsItsValuesAcrossAReload()
        {
            Save.SetInt(ESaveDataKeyInt.Coins, 42);
            Save.SetString(ESaveDataKeyString.AchievementsSerialised, "abc");
            Save.SetBool(ESaveDataKeyBool.Vibrates, false);
            Save.SetFloat(ESaveDataKeyFloat.BestScore_Distance, 12.5f);
            Save.SetMission(ESaveDataKeyMission.TotalDonutsHit, 9);

            // Clearing the singleton field makes the next Save access build a new SaveData, so
            // these reads come from what the earlier instance stored, not from its memory.
            ResetStatic(typeof(Singleton<SaveData>), "s_instance");

            Assert.Equal(42, Save.GetInt(ESaveDataKeyInt.Coins));
            Assert.Equal("abc", Save.GetString(ESaveDataKeyString.AchievementsSerialised, ""));
            Assert.False(Save.GetBool(ESaveDataKeyBool.Vibrates));
            Assert.Equal(12.5f, Save.GetFloat(ESaveDataKeyFloat.BestScore_Distance));
            Assert.Equal(9, Save.GetMission(ESaveDataKeyMission.TotalDonutsHit));
        }

        [Fact]
        public void GameControllerReachesEveryRegisteredPart()
        {
            // The parts are separate objects with no wiring in the test; the controller is
            // expected to reach them after Frame().
            GameController tGame = Add<GameController>("Game");
            Transform tCamera = Add<global::Camera.CameraController>("Camera").transform;
            global::Coin.CoinController tCoin = Add<global::Coin.CoinController>("Coin");
            Transform tLevel = Add<global::Level.LevelController>("Level").transform;
            global::Player.Player[] tPlayers = { Add<global::Player.Player>("P1"), Add<global::Player.Player>("P2") };
            Frame();

            // Chained assignment puts the camera, level and first player at x=3, giving Restart a
            // non-zero position to bring back.
            tCamera.position = tLevel.position = tPlayers[0].transform.position = new Vector3(3f, 0f, 0f);
            tCoin.gameObject.SetActive(false);
            // One fake input gives every player a score of 1.
            tGame.FakeInput();
            Assert.All(tPlayers, p => Assert.Equal(1, p.m_iScore));

            tGame.Restart();
            Assert.Equal(0f, tCamera.position.x + tLevel.position.x + tPlayers[0].transform.position.x);
            Assert.True(tCoin.gameObject.activeSelf);
            Assert.All(tPlayers, p => Assert.Equal(0, p.m_iScore));

            // Scoring again after Restart and then calling ResetScores shows that ResetScores
            // alone returns scores to 0.
            tGame.FakeInput();
            tGame.ResetScores();
            Assert.All(tPlayers, p => Assert.Equal(0, p.m_iScore));
            tGame.HidePlayers();
            Assert.All(tPlayers, p => Assert.False(p.gameObject.activeSelf));
            tGame.ShowPlayers();
            Assert.All(tPlayers, p => Assert.True(p.gameObject.activeSelf));
        }

        [Fact]
        public void EpochCountsWholeSecondsEitherWay()
        {
            long iNow = Epoch.Current();

            // Current is compared with the system clock's Unix seconds, with one second allowed
            // for a tick between the two reads.
            Assert.InRange(DateTimeOffset.UtcNow.ToUnixTimeSeconds() - iNow, 0, 1);
            // SecondsElapsed returns the absolute difference, so 10 to 15 and 15 to 10 both give
            // 5. The one-argument form measures against now, so a time 5 seconds ahead gives about
            // 5, with one second of slack each way.
            Assert.Equal(5, Epoch.SecondsElapsed(10, 15));
            Assert.Equal(5, Epoch.SecondsElapsed(15, 10));
            Assert.InRange(Epoch.SecondsElapsed(iNow + 5), 4, 6);
        }
    }
}
