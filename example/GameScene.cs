/*
 * Builds the main scene in code, the way the engine would load a saved one. It creates
 * GameObjects, attaches the game's components and fills the fields those components read. Build
 * opens the scene with EngineHost.BeginScene and then makes objects so that each reference exists
 * before the field that takes it: the arena and car hierarchy, cameras, sounds, UI screens,
 * tutorial and shop, and then TheLogic, which is handed nearly everything made before it. Make and
 * MakeText create plain or RectTransform objects, and MakePrefab creates a tagged object and
 * registers it with EngineHost as a prefab. GameHost.Launch calls Build before
 * EngineHost.LoadScene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityShared.Ads;
using UnityShared.Analytics;
using UnityShared.PushNotifications;
using UnityShared.SocialFeature;

/// <summary>
/// The game's scene, built in code as the engine would load it: every object, component and
/// inspector value the scripts read, and the prefabs they spawn.
/// </summary>
public static class GameScene
{
	/// <summary>
	/// Passed to EngineHost.BeginScene as the name of the scene being built.
	/// </summary>
	public const string SCENE_NAME = "MainScene";

	public static void Build()
	{
		EngineHost.BeginScene( SCENE_NAME );

		// The arena: a bar turns about the middle, the ball slides along it and carries the car.
		GameObject arena = Make( "DriveableArea" );
		// GrannyWalk reads this x scale for its edge: (20 + 2) / 2 = 11, so a granny is removed
		// once it is more than 11 units from the world origin.
		arena.transform.localScale = new Vector3( 20f, 1f, 20f );
		GameObject centrePoint = Make( "CentrePoint" );
		centrePoint.AddComponent<LineRenderer>().enabled = false;
		GameObject office = Make( "ProductionOffice" );
		GameObject crosserBar = Make( "CrosserBar" );

		GameObject bar = Make( "RotatingBar" );
		bar.transform.localScale = new Vector3( 15f, 1f, 1f );
		GameObject ball = Make( "Ball", bar );
		// The bar is stretched 15 times in x, so local x 0.5 puts the ball 7.5 world units along
		// the bar from its pivot.
		ball.transform.localPosition = new Vector3( 0.5f, 0f, 0f );
		// The scale of 1/15 cancels the bar's x stretch, so the ball and the car beneath it keep
		// unit scale.
		ball.transform.localScale = new Vector3( 1f / 15f, 1f, 1f );
		GameObject car = Make( "TheCar", ball );
		car.transform.localPosition = new Vector3( 0.85f, 0f, -0.65f );
		car.transform.localRotation = Quaternion.Euler( 0f, 340f, 0f );
		CarDriftSound driftSound = car.AddComponent<CarDriftSound>();
		// Both sources are children of the car. CarDriftSound only mutes, plays and retunes them,
		// so they must be assigned here.
		driftSound.engineSound = Make( "EngineSound", car ).AddComponent<AudioSource>();
		driftSound.driftSound = Make( "DriftSound", car ).AddComponent<AudioSource>();
		GameObject leftWheel = Make( "LeftWheel", car );
		leftWheel.transform.localPosition = new Vector3( -0.5f, 0f, -0.8f );
		GameObject rightWheel = Make( "RightWheel", car );
		rightWheel.transform.localPosition = new Vector3( 0.5f, 0f, -0.8f );

		GameObject grannySpawn = Make( "GrannySpawnPoint" );
		GameObject baddySpawn = Make( "BaddySpawnPoint" );
		// z -12 is one unit beyond the edge of 11 that GrannyWalk uses.
		baddySpawn.transform.position = new Vector3( 0f, 0f, -12f );

		// Cameras.
		GameObject gameCamera = Make( "GameCamera" );
		// CameraController records this pose in its Start, and its ReInit returns the camera to
		// it. CameraFar below shares the position, and CameraNear sits closer.
		gameCamera.transform.position = new Vector3( 0f, 25f, -18f );
		gameCamera.transform.rotation = Quaternion.Euler( 55f, 0f, 0f );
		gameCamera.AddComponent<UnityEngine.Camera>();
		gameCamera.AddComponent<Camera.CameraController>();
		GameObject cameraNear = Make( "CameraNear" );
		cameraNear.transform.position = new Vector3( 0f, 18f, -13f );
		GameObject cameraFar = Make( "CameraFar" );
		cameraFar.transform.position = new Vector3( 0f, 25f, -18f );
		UnityEngine.Camera uiCamera = Make( "UICamera" ).AddComponent<UnityEngine.Camera>();

		// The shop's stand, far from the arena, with its own camera (off until the shop opens).
		GameObject shopCarPosition = Make( "ShopCarPosition" );
		shopCarPosition.transform.position = new Vector3( 100f, 0f, 0f );
		// Layer 5 is the engine's built-in UI layer.
		shopCarPosition.layer = 5;
		GameObject shopCarCamera = Make( "ShopCarCamera" );
		shopCarCamera.AddComponent<UnityEngine.Camera>();
		// Inactive until the shop opens. ScreenShotManager still gets this Camera below, because
		// GetComponent finds components on inactive objects.
		shopCarCamera.SetActive( false );

		// Sounds, by name.
		AudioHandler audio = Make( "Audio" ).AddComponent<AudioHandler>();
		foreach( string sound in new[] { "Music", "TG_Amb_01", "TG_sfx_Collect_Donut", "Beep", "Bell", "TG_CaravanExplosion", "TG_GameOver_Explosion", "TG_ui_Game_Over" } )
		{
			// Each source's object and clip share the sound's name, so AudioHandler.FindSource
			// matches it either way.
			Make( sound, audio.gameObject ).AddComponent<AudioSource>().clip = new AudioClip( sound );
		}

		// UI: one object a screen.
		GameObject ui = Make( "UI" );
		UI_ScreenManager screenManager = ui.AddComponent<UI_ScreenManager>();
		screenManager.m_tScreens = new List<UI_ActivateScreens>();
		// One inactive child per EScreenType value, 15 in all, named like "TapToStartScreen".
		foreach( EScreenType screenType in System.Enum.GetValues( typeof( EScreenType ) ) )
		{
			UI_ActivateScreens screen = Make( screenType + "Screen", ui ).AddComponent<UI_ActivateScreens>();
			screen.m_eScreenType = screenType;
			screen.gameObject.SetActive( false );
			screenManager.m_tScreens.Add( screen );
		}
		// GetScreen can only find screens after the loop above has filled m_tScreens, so these
		// lines must stay after it.
		PauseScreenAnimation pauseAnimation = screenManager.GetScreen( EScreenType.PauseScreen ).gameObject.AddComponent<PauseScreenAnimation>();
		pauseAnimation.screenToSwitch = screenManager.GetScreen( EScreenType.CoreGame );
		pauseAnimation.screenToSwitchFTUE = screenManager.GetScreen( EScreenType.FTUE );

		UI_Controller uiController = ui.AddComponent<UI_Controller>();
		uiController.m_tScreenManager = screenManager;
		uiController.m_tCoinCounterManager = ui.AddComponent<UI_CoinCounterManager>();
		// MakeText is used because a Text component needs a RectTransform on its object.
		uiController.m_tCoinCounterManager.text = MakeText( "CoinCounterText", ui );
		uiController.m_tMissionManager = ui.AddComponent<UI_MissionManager>();
		GameObject missionBar = Make( "MissionBar", ui );
		uiController.m_tMissionManager.missionBarAnimation = missionBar.AddComponent<Animator>();
		uiController.m_tMissionManager.missionRewardTextInGame = MakeText( "MissionRewardText", missionBar );

		// The tutorial.
		FTUEController ftue = Make( "FTUE" ).AddComponent<FTUEController>();
		// The tutorial's caravans may come only from lanes 0, 1 and 2.
		ftue.FtueAcceptableCaravanSpawnPoints = new[] { 0, 1, 2 };
		ftue.caravanLabel = Make( "CaravanLabel", ftue.gameObject );
		// Kept hidden until FTUEController.SpawnCaravanLabel shows it.
		ftue.caravanLabel.SetActive( false );

		// The shop's cars.
		UI_CharacterStoreManager store = Make( "CharacterStore" ).AddComponent<UI_CharacterStoreManager>();
		store.m_tAllHorseProperties = new List<UI_HorseProperties>();
		List<GameObject> cars = new List<GameObject>();
		foreach( string carName in new[] { "Banger", "Hatchback", "Muscle" } )
		{
			UI_HorseProperties horse = Make( carName + "Entry", store.gameObject ).AddComponent<UI_HorseProperties>();
			horse.m_sName = carName;
			// The car is a root object, not a child of the store. The Exhaust child is added
			// before MakePrefab so that the registered prefab includes it.
			horse.carPrefab = Make( carName );
			Make( "Exhaust", horse.carPrefab ).AddComponent<ParticleSystem>();
			EngineHost.MakePrefab( horse.carPrefab );
			store.m_tAllHorseProperties.Add( horse );
			cars.Add( horse.carPrefab );
		}

		// The logic, with its references and tuning.
		TheLogic logic = Make( "TheLogic" ).AddComponent<TheLogic>();
		logic.ftueCont = ftue;
		logic.bSpawnCaravans = true;
		logic.bCollideCaravans = true;
		logic.bCreateBarrels = true;
		logic.waveSizeConfig = new[] { 3, 5, 8 };
		logic.caravanSpeedPerWaveConfig = new[] { 2f, 3f, 4f };
		// GameHost.Hit reads the donut, granny, baddy, caravan and barrel lists by field name
		// through reflection. Renaming these fields breaks the "hit" command, and each list must
		// be non-null before it is read.
		logic.donutList = new List<GameObject>();
		logic.grannyList = new List<GameObject>();
		logic.baddyList = new List<GameObject>();
		logic.chalkList = new List<GameObject>();
		logic.barrelList = new List<GameObject>();
		logic.caravanList = new List<GameObject>();
		// Car order follows the shop loop: Banger, Hatchback, Muscle.
		logic.CarList = cars.ToArray();
		logic.LeftWheel = leftWheel;
		logic.RightWheel = rightWheel;
		logic.DriveableArea = arena;
		logic.CentrePoint = centrePoint;
		logic.productionOffice = office;
		logic.RotatingBar = bar;
		logic.Ball = ball;
		logic.TheCar = car;
		logic.CrosserBar = crosserBar;
		logic.BaddySpawnPoint = baddySpawn;
		logic.GrannySpawnPoint = grannySpawn;
		logic.SmokePoof = Make( "SmokePoof" ).AddComponent<ParticleSystem>();
		logic.shopCarPosition = shopCarPosition;
		logic.shopCarCamera = shopCarCamera;
		logic.AudioStuff = audio;
		logic.UICon = uiController;
		logic.BestScoreStar = Make( "BestScoreStar", ui );
		logic.BestScoreStar.SetActive( false );
		logic.ScoreText = MakeText( "ScoreText", ui );
		logic.BestScoreText = MakeText( "BestScoreText", ui );
		logic.UI_GlowImages = new List<Image>();
		for( int i = 0; i < 2; ++i )
		{
			// Two orange glow images at 80% alpha.
			Image glow = Make( "Glow" + i, ui ).AddComponent<Image>();
			glow.color = new Color( 1f, 0.6f, 0f, 0.8f );
			logic.UI_GlowImages.Add( glow );
		}
		logic.CharacterStoreManager = store;
		logic.FTUEcontinueButton = Make( "FTUEContinueButton", ui );
		logic.FTUEoptionsBackButton = Make( "FTUEOptionsBackButton", ui );
		logic.FTUEstartAnim = Make( "FTUEStartAnim", ui );
		logic.tapToStartAnim = Make( "TapToStartAnim", ui );
		logic.TheCamera = gameCamera;
		logic.CameraNear = cameraNear;
		logic.CameraFar = cameraFar;
		logic.UICamRef = uiCamera;
		logic.GOexplain = MakeText( "GameOverExplain", ui );
		logic.GOgranny = new[] { "You ran over a granny!", "Granny didn't see that coming." };
		logic.GOrobber = new[] { "The robbers got away with it!" };
		logic.GOboundry = new[] { "You spun out of the arena!", "Too wide! Off the edge you go." };

		// The tags given here (Donut, Granny, Baddy, Barrel, Caravan) match the keys of GameHost's
		// tag-to-list table. The other prefabs are Untagged.
		logic.DonutPrefab = MakePrefab( "Donut", "Donut" );
		logic.DonutExplosionPrefab = MakePrefab( "DonutExplosion", "Untagged" );
		logic.GrannyPrefab = MakePrefab( "Granny", "Granny", typeof( GrannyWalk ) );
		logic.BaddyPrefab = MakePrefab( "Baddy", "Baddy", typeof( BaddyWalk ) );
		logic.ChalkOutlinePrefab = MakePrefab( "ChalkOutline", "Untagged" );
		logic.barrelPrefab = MakePrefab( "Barrel", "Barrel", typeof( BarrelController ) );
		logic.caravanPrefab = MakePrefab( "Caravan", "Caravan", typeof( CaravanController ) );
		// The caravan prefab is stretched to 2 x 2 x 4.
		logic.caravanPrefab.transform.localScale = new Vector3( 2f, 2f, 4f );
		logic.GameOverExplosionPrefab = MakePrefab( "GameOverExplosion", "Untagged" );
		logic.explosionPrefab = MakePrefab( "Explosion", "Untagged", typeof( ExplosionPrefabs ) );
		logic.SkidMarksPrefab = MakePrefab( "SkidMarks", "Untagged", typeof( LineRenderer ) );

		// Ads: Unity Ads first, AdMob second.
		GameObject ads = Make( "Ads" );
		AdServiceGoogleAdMob adMob = ads.AddComponent<AdServiceGoogleAdMob>();
		adMob.m_AndroidBannerAdID = "banner-stand-in";
		adMob.m_AndroidInterstitialAdID = "interstitial-stand-in";
		adMob.m_AndroidRewardAdID = "reward-stand-in";
		AdManager adManager = ads.AddComponent<AdManager>();
		adManager.m_tEnabledServices.Add( ads.AddComponent<AdServiceUnityAds>() );
		adManager.m_tEnabledServices.Add( adMob );

		// The services and the rest.
		Make( "AnalyticsManager" ).AddComponent<AnalyticsManager>();
		MyGamePushNotificationsManager push = Make( "PushNotifications" ).AddComponent<MyGamePushNotificationsManager>();
		push.Use_OneSignal = true;
		Make( "Social" ).AddComponent<SocialManager>();
		Make( "GameController" ).AddComponent<GameController>();
		Make( "Player" ).AddComponent<Player.Player>();
		ScreenShotManager screenShots = Make( "ScreenShots" ).AddComponent<ScreenShotManager>();
		// Screenshots are taken with the shop stand's camera, not the game camera.
		screenShots.screenShotCamera = shopCarCamera.GetComponent<UnityEngine.Camera>();
		Make( "DebrisManager" ).AddComponent<ParticleDebrisManager>();
		Make( "GameStartup" ).AddComponent<GameStartup>();
	}

	private static GameObject Make( string i_sName, GameObject i_tParent = null )
	{
		GameObject made = new GameObject( i_sName );
		if( i_tParent != null )
		{
			// worldPositionStays is false, so the local position, rotation and scale set after
			// Make are relative to the parent. For example, the wheels sit 0.8 units behind the
			// car's own origin.
			made.transform.SetParent( i_tParent.transform, false );
		}
		return made;
	}

	private static Text MakeText( string i_sName, GameObject i_tParent )
	{
		// The RectTransform is given at construction, so the object never has a plain Transform.
		GameObject made = new GameObject( i_sName, typeof( RectTransform ) );
		made.transform.SetParent( i_tParent.transform, false );
		return made.AddComponent<Text>();
	}

	private static GameObject MakePrefab( string i_sName, string i_sTag, params System.Type[] i_tComponents )
	{
		// Any types passed are added when the object is created. With none, the prefab holds only
		// its Transform. The tag is set before registration, so the prefab carries it.
		GameObject prefab = new GameObject( i_sName, i_tComponents );
		prefab.tag = i_sTag;
		EngineHost.MakePrefab( prefab );
		return prefab;
	}
}
