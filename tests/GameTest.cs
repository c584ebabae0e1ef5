using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityShared.Ads;
using UnityShared.Patterns;

namespace Tests
{
    /// <summary>
    /// Fresh save data per test, and a small game scene laid out as the start lays it.
    /// </summary>
    public abstract class GameTest : EngineTest
    {
        protected TheLogic m_tLogic;
        protected UI_Controller m_tUI;
        protected FTUEController m_tFtue;

        protected GameTest()
        {
            ResetStatic(typeof(Singleton<SaveData>), "s_instance");
        }

        protected static SaveData Save => SaveData.Instance;

        protected static GameObject Make(string i_sName, string i_sTag = "Untagged")
        {
            return new GameObject(i_sName) { tag = i_sTag };
        }

        protected static T Add<T>(string i_sName) where T : Component
        {
            return new GameObject(i_sName).AddComponent<T>();
        }

        private static GameObject Prefab(string i_sName, string i_sTag, params Type[] i_tComponents)
        {
            GameObject tObj = new GameObject(i_sName, i_tComponents) { tag = i_sTag };
            EngineHost.MakePrefab(tObj);
            return tObj;
        }

        protected void BuildGame()
        {
            EngineHost.BeginScene("Game");
            AdManager tAds = Add<AdManager>("Ads");
            tAds.m_tEnabledServices.Add(tAds.gameObject.AddComponent<AdServiceUnityAds>());
            Add<ParticleDebrisManager>("Debris");

            UI_ScreenManager tScreens = Add<UI_ScreenManager>("Screens");
            tScreens.m_tScreens = new List<UI_ActivateScreens>();
            foreach (EScreenType eType in Enum.GetValues(typeof(EScreenType)))
            {
                UI_ActivateScreens tScreen = Add<UI_ActivateScreens>(eType.ToString());
                tScreen.m_eScreenType = eType;
                tScreens.m_tScreens.Add(tScreen);
            }
            m_tUI = Add<UI_Controller>("UI");
            m_tUI.m_tScreenManager = tScreens;
            m_tUI.m_tCoinCounterManager = Add<UI_CoinCounterManager>("Coins");
            m_tUI.m_tCoinCounterManager.text = Add<Text>("CoinText");
            m_tUI.m_tMissionManager = Add<UI_MissionManager>("Missions");
            m_tUI.m_tMissionManager.missionBarAnimation = Add<Animator>("MissionBar");
            m_tUI.m_tMissionManager.missionRewardTextInGame = Add<Text>("Reward");

            m_tFtue = Add<FTUEController>("FTUE");
            m_tFtue.caravanLabel = Make("Label");
            m_tFtue.FtueAcceptableCaravanSpawnPoints = new[] { 0, 1, 2 };

            UI_CharacterStoreManager tStore = Add<UI_CharacterStoreManager>("Store");
            tStore.m_tAllHorseProperties = new List<UI_HorseProperties>();
            for (int i = 0; i < 2; ++i)
            {
                UI_HorseProperties tHorse = Add<UI_HorseProperties>("Entry" + i);
                tHorse.m_sName = "Horse" + i;
                tHorse.carPrefab = Prefab("Model" + i, "Untagged");
                tHorse.carPrefab.transform.localScale = new Vector3(2f, 2f, 2f);
                tStore.m_tAllHorseProperties.Add(tHorse);
            }

            TheLogic l = m_tLogic = Add<TheLogic>("Logic");
            l.UICon = m_tUI;
            l.ftueCont = m_tFtue;
            l.CharacterStoreManager = tStore;
            l.bCollideCaravans = true;
            l.DriveableArea = Make("Area");
            l.DriveableArea.transform.localScale = new Vector3(20f, 1f, 20f);
            l.CentrePoint = Make("Centre");
            l.RotatingBar = Make("Bar");
            l.CrosserBar = Make("Crosser");
            l.Ball = Make("Ball");
            l.Ball.transform.SetParent(l.RotatingBar.transform);
            l.Ball.transform.localPosition = new Vector3(0.5f, 0f, 0f);
            l.TheCar = Make("Car");
            l.TheCar.transform.SetParent(l.Ball.transform);
            CarDriftSound tSound = l.TheCar.AddComponent<CarDriftSound>();
            tSound.engineSound = Add<AudioSource>("Engine");
            tSound.driftSound = Add<AudioSource>("Drift");
            l.LeftWheel = Make("WheelL");
            l.RightWheel = Make("WheelR");
            l.TheCamera = Add<UnityEngine.Camera>("Camera").gameObject;
            l.UICamRef = Add<UnityEngine.Camera>("UICamera");
            l.AudioStuff = Add<AudioHandler>("Audio");
            l.ScoreText = Add<Text>("Score");
            l.BestScoreText = Add<Text>("Best");
            l.GOexplain = Add<Text>("Why");
            l.GOgranny = l.GOrobber = l.GOboundry = new[] { "Oops" };
            l.BestScoreStar = Make("Star");
            l.tapToStartAnim = Make("Tap");
            l.productionOffice = Make("Office");
            l.GrannySpawnPoint = Make("GrannySpawn");
            l.BaddySpawnPoint = Make("BaddySpawn");
            l.shopCarPosition = Make("Stand");
            l.shopCarCamera = Make("ShopCamera");
            l.shopCarCamera.SetActive(false);
            l.UI_GlowImages = new List<Image>();
            l.donutList = new List<GameObject>();
            l.grannyList = new List<GameObject>();
            l.baddyList = new List<GameObject>();
            l.chalkList = new List<GameObject>();
            l.barrelList = new List<GameObject>();
            l.caravanList = new List<GameObject>();
            l.waveSizeConfig = new[] { 5 };
            l.caravanSpeedPerWaveConfig = new[] { 2f };
            l.SkidMarksPrefab = Prefab("Skid", "Untagged");
            l.DonutPrefab = Prefab("Donut", "Donut");
            l.DonutExplosionPrefab = Prefab("Poof", "Untagged");
            l.GrannyPrefab = Prefab("Granny", "Granny", typeof(GrannyWalk));
            l.caravanPrefab = Prefab("Caravan", "Caravan", typeof(CaravanController));
            l.explosionPrefab = Prefab("Explosion", "Untagged", typeof(ExplosionPrefabs));
            EngineHost.LoadScene();
            Frame();
        }

        // Frames with the screen held (a held touch keeps the car in the arena).
        protected static void Run(int i_iFrames)
        {
            EngineHost.SetMouseButton(true);
            for (int i = 0; i < i_iFrames; ++i)
            {
                Frame();
            }
        }

        // A fresh tap: the first touch of a run.
        protected static void Tap()
        {
            EngineHost.SetMouseButton(false);
            Frame();
            Run(1);
        }

        protected void StartRun()
        {
            m_tFtue.CheckToShowFTUE();
            Tap();
        }

        // The engine host's part: the player's car touches a thing.
        protected void Hit(string i_sTag)
        {
            GameObject tThing = Make(i_sTag, i_sTag);
            if (i_sTag == "Granny")
            {
                tThing.AddComponent<GrannyWalk>().logicRef = m_tLogic;
            }
            m_tLogic.CollideWith(tThing, true);
        }
    }
}
