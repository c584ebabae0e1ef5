/*
 * Runs one round of a game in which a car rides on a bar turning around a centre point: holding
 * the touch moves the car's Ball inward along the bar, and releasing lets it drift back out. After
 * the first tap, Update advances the timers that spawn donuts, wave-based caravans and grannies.
 * It also raises the bar's turn speed over time, tests the Ball against a circular boundary and
 * applies steering. Other objects report hits through CollideWith, which removes objects, adds
 * coins or score, or ends the round; leaving the boundary runs the DoSpin coroutine, and hitting
 * the middle runs GameOverCountdown, before GameOverFunc picks the end screen. StartGameNow must
 * run before Update acts, since it sets HasBegun and builds the caravan lanes; Restart and
 * ExtraChance reset state between runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Serialization;
using UnityEngine.SceneManagement;
using UnityShared.Analytics;
using UnityShared.Ads;

public class TheLogic : MonoBehaviour
{
	/// <summary>
	/// Set in Awake, so of several instances the last one to wake is the one other code reaches.
	/// </summary>
	public static TheLogic					Instance { get; private set; }

	public enum CarType
	{
		e_Gameplay,
		e_Shop
	}

	/// <summary>
	/// One caravan lane: a point outside the boundary plus the yaw that faces the centre, built by
	/// CreateCaravanSpawnPoints and indexed by lane number.
	/// </summary>
	private struct CaravanSpawn
	{
		public Vector3 position;
		public Quaternion rotation;
	}
	
	/// <summary>
	/// BestScore is read from save data here rather than in Start so it is in place before anything
	/// reads it; in distance mode bestDistanceDriven is loaded separately in Start.
	/// </summary>
	private void Awake()
	{
		BestScore = SaveData.Instance.GetInt( ESaveDataKeyInt.BestScore );
		Instance = this;
	}

	[Header( "Debug stuff" )]
	[Tooltip( "Flag to turn on/off scoring by distance, rather than donuts collected" )]
	public bool                             bDistanceScore = false;
	[Tooltip( "Draws a line to the boundary of the drive-able area" )]
	public bool								bDrawBoundaryLine = false;
	[Tooltip( "Stops Donut spawning if disabled" )]
	public bool                             bSpawnDonuts = true;
	[Tooltip( "Stops Granny spawning if disabled" )]
	public bool                             bSpawnGrannies = true;
	[Tooltip( "Stops Baddy spawning if disabled" )]
	public bool                             bSpawnBaddies = true;
	[Tooltip( "Prevents the player from going outside of the drive-able area" )]
	public bool								bPreventOutOfBounds = false;

    [Tooltip( "Should we prevent the car from getting to the very middle?" )]
	public bool                             bPreventGoingInMiddle = true;
	[Tooltip( "Prevents the baddies from ending the game if they reach the middle" )]
	public bool                             bPreventBaddieVictory = false;
	[Tooltip( "Stops Donut collisions if disabled" )]
	public bool                             bCollideDonuts = true;
	[Tooltip( "Stops Granny collisions if disabled" )]
	public bool                             bCollideGrannies = true;
	[Tooltip( "Stops Baddy collisions if disabled" )]
	public bool                             bCollideBaddies = true;

	[Tooltip( "Stops Caravan spawning if disabled" )]
	public bool                             bSpawnCaravans = false;
	[Tooltip( "Stops Caravan collisions if disabled" )]
	public bool                             bCollideCaravans = false;

	[Tooltip( "Should we create exploding barrels in the middle?" )]
	public bool								bCreateBarrels = false;

    [Header( "Movement tweakables" )]
	public bool                             bFtueActive = false;
	public float                            baseRotateSpeed = 30f;
	public float                            rotateSpeedMultiplier = 100f;
    public float                            currRotateSpeedIncreaseRate = 1f;
	public float                            rotateSpeedIncreaseRate = 1f;
	public float                            rotateSpeedDamper = 1f;
	public float                            rotateSpeedDamperRateDown = 2f;
	public float                            rotateSpeedDamperRateUp = 2f;
	public float                            minMovementIn = 0.19f;
	public float                            slowdownDistance = 0.25f;
	public float                            inBufferSpeed = 0.35f;
	public float                            outBufferSpeed = 0.5f;
	/// <summary>
	/// Snapshots taken in Start, which Restart copies back into actualRotateSpeedMultiplier and
	/// currRotateSpeedIncreaseRate so the speed-up starts over each run.
	/// </summary>
	private float                           startRotateSpeedMultiplier;
	private float                           startRotateSpeedIncreaseRate;
	/// <summary>
	/// Signed per-frame step of the Ball along the bar, kept between -0.2 and 0.2: positive while
	/// holding moves it inward, negative while released moves it outward. Because the step is not
	/// scaled by frame time, a full 0.2 moves the Ball 0.2 units every frame.
	/// </summary>
	public float                            movementBuffer;
	public float                            timePlaying;
	private bool                            bDoneFirstTouch = false;

	// For FTUE.
	private float                           actualRotateSpeedMultiplier;
	/// <summary>
	/// Working copies chosen by SetInitialMovementParameters from either the FTUE controller or the
	/// inspector values, so the tutorial can steer with softer numbers without touching the
	/// tweakables.
	/// </summary>
	private float                           actualInBufferSpeed;
	private float                           actualOutBufferSpeed;

	public FTUEController    ftueCont;


	[Header( "Donut spawning tweakables" )]
	public float                            maxDonutSpawnTime = 5f;
	public float                            minDonutSpawnTime = 1f;
	/// <summary>
	/// Seconds since the last donut spawn; CheckToSpawn adds frame time to it and sets it back to
	/// zero once it reaches currDonutSpawnTime.
	/// </summary>
	public float                            donutSpawnTimer;
	private float                           startDonutSpawnTime;
	public float                            currDonutSpawnTime = 0f;
	public float                            donutSpawnTimeVariance = 0.3f;
	public float                            donutTimeToReachMinSpawn = 30f;

	[Header( "Caravan spawning tweakables" )]
	public float                            maxCaravanSpawnTime = 5f;
	public float                            minCaravanSpawnTime = 1f;
	public float                            caravanSpawnTimer;
	private float                           startCaravanSpawnTime;
	public float                            currCaravanSpawnTime = 0f;
	public float                            caravanSpawnTimeVariance = 0.3f;
	public float                            caravanTimeToReachMinSpawn = 30f;

	[Header( "Caravan waves" )]
	public float                          desiredWaveIntermissionTime = 5f;
	/// <summary>
	/// Caravans per wave, indexed by currWave; caravanSpeedPerWaveConfig is read with the same
	/// index, so it needs at least as many entries, and both need an entry 0 because Start reads
	/// it.
	/// </summary>
	public int[]                          waveSizeConfig;
	public float[]                        caravanSpeedPerWaveConfig;
	/// <summary>
	/// Index of the wave being spawned; UpdateCaravanWaveInfo stops it at the last entry, so the
	/// final wave repeats for the rest of the run.
	/// </summary>
	public int                            currWave = 0;
	public int                            caravansSpawnedThisWave = 0;
	/// <summary>
	/// While true, Update spawns no caravans and counts currWaveIntermissionTime up to
	/// desiredWaveIntermissionTime, then clears this flag and currWaveTime to start the next wave.
	/// </summary>
	public bool                           bIntermissionTriggered = false;
	public float                          currWaveIntermissionTime = 0.0f;
	public float                          currWaveTime = 0.0f;

	[Header( "Avoidable spawning tweakables" )]
	public float                            maxAvoidableSpawnTime = 5f;
	public float                            minAvoidableSpawnTime = 1f;
	public float                            avoidableSpawnTimer;
	private float                           startAvoidableSpawnTime;
	public float                            currAvoidableSpawnTime = 0f;
	public float                            avoidableSpawnTimeVariance = 0.3f;
	public float                            avoidableTimeToReachMinSpawn = 30f;

	private float                           currentActorSpawnTime;
	[Header( "Other spawning tweakables" )]
	public float                            actorSpawnTime = 2f;
	public int                              GoodProb = 80;
    public int                              BadProb = 10;
	public float                            grannySpeed = 1f;
	public float                            baddySpeed = 1f;

	[Header( "Caravan tweakables" )]
	public float                            caravanSpeed = 2f;
	public float                            caravanMaxSpeed = 4f;
	public float                            caravanMinSpeed = 1f;
	public float                            caravanTimeToReachMaxSpeed = 5f;
	public float                            caravanExtraSpawnDistance = 20f;
	public float                            caravanLaunchPower = 200f;
	public float                            caravanBouncePowerY = 200f;
	public float                            caravanBouncePowerZ = 200f;
	/// <summary>
	/// Number of evenly spaced caravan lanes; also the length of caravanSpawnController. For
	/// example 8 lanes are 45 degrees apart.
	/// </summary>
	public int								numLanes = 8;
	/// <summary>
	/// After a caravan leaves a lane, that lane's entry in caravanSpawnController is set to this
	/// many seconds, and the lane can't be picked again until Update has counted it below zero.
	/// </summary>
	public float							individualSpawnPointDelay = 2f;

	[Header( "Donut tweakables" )]
	public float                            minDonutLaunchZ = 3f;
	public float                            maxDonutLaunchZ = 10f;
	public float                            minDonutLaunchX = 3f;
	public float                            maxDonutLaunchX = 10f;
	public int                              donutValue = 1;
	public int                              donutIAPmultiplier = 2;

	[Header( "Barrel tweakables" )]
	public int								numBarrels = 6;
	public float							barrelDistanceFromMiddle = 3f;

	[Header( "Spawning" )]
	public float                            spawnHeight = 50f;

	private float                           actualSpeed;
	public bool                             bSkidding = false;

	[Header( "Game over skid" )]
	public float                            desiredSkidTime = 1f;
	public float                            spinSpeed = 200f;
	public float                            VibrationWarningDistanceOffset = 4f;
	/// <summary>
	/// Spin-out state used by TriggerSpin and DoSpin: the speed to fade from, and the seconds and
	/// fraction (0 to 1) of desiredSkidTime gone so far.
	/// </summary>
	private float                           gameOverRotateSpeedStart;
	private float                           startSpinSpeed;
	private float                           currSkidTime;
	private float                           percentageComplete;

	// Distance score stuff.
	[Header( "Game progress" )]
	public float                            distanceDriven;
	public float                            bestDistanceDriven;
    private Vector3                         lastPosition;

	// Score stuff.
	public int                              Score;
	public int                              BestScore;
	public int                              DonutsDone;

	// Game state.
	[Header( "Game state" )]
	public bool                             bGameOver = false;
	public bool                             bPaused = false;
	private bool                            HasBegun = false;
	private bool                            NewBest = false;

	private Vector3                         CarStartPosition;
	private Quaternion                      CarStartRotation;
	private Quaternion                      BarStartRotation;

	// GameObject lists.
	[Header( "Scene GameObject lists" )]
	public List<GameObject>                 donutList;
	public List<GameObject>                 grannyList;
	public List<GameObject>                 baddyList;
	public List<GameObject>                 chalkList;
	public List<GameObject>                 barrelList;

	// Caravans! Need lists for live ones and an array for spawn points.
	public List<GameObject>                 caravanList;
    private List<CaravanSpawn>              caravanSpawnList = new List<CaravanSpawn>();
	/// <summary>
	/// Per-lane countdown in seconds, parallel to the lane entries; Update subtracts frame time
	/// from every entry, and FindCaravanSpawnPoint picks the most negative one.
	/// </summary>
	private float[]							caravanSpawnController;
	
	// Car config.
	[Header( "Car config" )]
	public GameObject[]						CarList;
    private int								NumberOfCars;
	public GameObject						CurrentCar;
    public int								CurrentGameCarNum;
    public UI_HorseProperties				CurrentCarController;
	private GameObject						PreTrialCar;

	public GameObject						LeftWheel;
	public GameObject						RightWheel;
	
	[Header( "Scene references" )]
	public GameObject                       DriveableArea;
	public GameObject                       CentrePoint;
	private LineRenderer                    LineRenderer;
	public GameObject                       productionOffice;
	public GameObject                       RotatingBar;
	public GameObject                       Ball;
	public GameObject                       TheCar;
	public GameObject                       CrosserBar;
	public GameObject                       BaddySpawnPoint;
	public GameObject                       GrannySpawnPoint;
	public ParticleSystem                   SmokePoof;
	public GameObject                       shopCarPosition;
	public GameObject                       currentShopCar;
	public int                              currentShopCarNum;
	public GameObject                       shopCarCamera;
	public bool                             bParticlesInShop;
	public AudioHandler                     AudioStuff;

	// UI references.
	[Header( "UI references" )]
	public UI_Controller                    UICon;
	public GameObject                       BestScoreStar;
	public Text                             ScoreText;
	public Text                             BestScoreText;
	public List<Image>						UI_GlowImages;
    public UI_CharacterStoreManager         CharacterStoreManager;
	public GameObject						FTUEcontinueButton;
	public GameObject						FTUEoptionsBackButton;
	public GameObject						FTUEstartAnim;
	public GameObject						tapToStartAnim;
	
	/// <summary>
	/// Alpha each glow image had in the scene at Start, stored in UI_GlowImages order so
	/// GameOverFunc can fade each image back to its own value after StartGameNow faded them to
	/// zero.
	/// </summary>
	private List<float>						UI_FadeGlowToValues = new List<float>();
	public float							UI_GlowImagesFadeChangeRate = 3f;
	public bool								bMissionInitialDisplayed = false;
	[Header( "UI mission bar tweakables" )]
	public float                            timeToMissionTurnOn = 0.5f;
	public float                            initialMissionDisplayTime = 2f;
	private float							currMissionDisplayTime;
	public bool								bCompletingMission = false;
	public bool								bMissionSoftCurrencyAwarded = false;
	public float							desiredSoftCurrencyAwardTime = 0.5f;

	private float							currSoftCurrencyAwardTime = 0.0f;
	private bool							haveActiveMission = false;

	// All of the cameras!
	[Header( "Cameras" )]
	public bool                             bCameraZoom = false;
	public GameObject                       TheCamera;
	public GameObject                       CameraFar;
	public GameObject                       CameraNear;
    public UnityEngine.Camera               GameCamRef;
    public UnityEngine.Camera               UICamRef;

	// Prefabs.
	[Header( "Prefabs" )]
	public GameObject                       DonutPrefab;
	public GameObject						DonutExplosionPrefab;
	public GameObject                       GrannyPrefab;
	public GameObject                       BaddyPrefab;
	public GameObject                       ChalkOutlinePrefab;
	public GameObject						barrelPrefab;
	public GameObject						caravanPrefab;
	public GameObject                       GameOverExplosionPrefab;
	public GameObject                       explosionPrefab;
	public GameObject                       SkidMarksPrefab;
	private GameObject						SkidMarkLeft;
	private GameObject						SkidMarkRight;


	// Game over screen.
	[Header( "Game over" )]
	public Text								GOexplain;
	public string							GOreason;
	public string[]                         GOgranny;
	public string[]                         GOrobber;
	public string[]                         GOboundry;
	private float                           currGameOverDelay;
	public float                            middleGameOverDelay = 2.0f;
	/// <summary>
	/// Set only by TriggerMiddleGameOver so DoSpin skips its own end-of-round handling, leaving
	/// GameOverCountdown to call GameOverFunc.
	/// </summary>
	private bool							bHitMiddle = false;
	private float							spinTimeToRemember;

	private ParticleDebrisManager			DebrisManager;
	private GameObject						gameOverExplosion;

	// Boundary check stuff.
	private float                           OutBoundsSquared;
    private float                           OutBoundsDangerZoneSquared;
	/// <summary>
	/// Seconds since the last vibration; Update sets it to 1 whenever the Ball is outside the
	/// danger ring, so the phone vibrates on the first frame the Ball enters it and then once a
	/// second.
	/// </summary>
	private float                           fVibrationTimer;
	private bool                            bVibrates = true;

	// Donut Doubler.
	// If you've collected more than X donuts...
	[Header( "Donut Doubler" )]
	public int								minDonutsToShowDobler = 3;

	/// <summary>
	/// Caches boundary sizes and start poses, builds the saved gameplay car and skid marks, reads
	/// scoring and spawn starting values, shows the tap-to-start screen and records glow alphas.
	/// Restart and ResetPosition depend on the poses stored here.
	/// </summary>
	private void Start()
	{
        // Both radii come from the driveable area's x scale and are squared so Update can compare
        // against a squared distance without a square root. For a scale of 20: boundary radius
        // (20+2)/2 = 11, so 121; danger radius (20-4)/2 = 8 with the default offset, so 64; the
        // Ball vibrates between 8 and 11 units out.
        OutBoundsSquared = (DriveableArea.transform.localScale.x + 2) / 2 * ( (DriveableArea.transform.localScale.x + 2 ) / 2 );
        OutBoundsDangerZoneSquared = (DriveableArea.transform.localScale.x - VibrationWarningDistanceOffset) / 2 * ((DriveableArea.transform.localScale.x - VibrationWarningDistanceOffset) / 2);

		BarStartRotation = RotatingBar.transform.rotation;
		CarStartPosition = Ball.transform.position;
		CarStartRotation = TheCar.transform.rotation;

		if( CharacterStoreManager != null)
        {
			CharacterStoreManager.logic = this;
			NumberOfCars = CharacterStoreManager.m_tAllHorseProperties.Count;

			// The saved car number is used directly as an index into the store's car list, so it
			// must be below NumberOfCars.
			CurrentGameCarNum = SaveData.Instance.GetInt( ESaveDataKeyInt.CurrentCar );

			if( CharacterStoreManager.m_tAllHorseProperties[ CurrentGameCarNum ].carPrefab != null ){
				CurrentCar = Instantiate( CharacterStoreManager.m_tAllHorseProperties[ CurrentGameCarNum ].carPrefab, TheCar.transform.position, TheCar.transform.rotation );
				CurrentCar.transform.parent = TheCar.transform;
				CurrentCarController = CharacterStoreManager.m_tAllHorseProperties[ CurrentGameCarNum ];
				
				currentShopCarNum = CurrentGameCarNum;
			}
        }

		ResetSkidMarks();

		LineRenderer = CentrePoint.GetComponent< LineRenderer >();
		GameCamRef = TheCamera.GetComponent< UnityEngine.Camera >();

		if( bDistanceScore ) {
			bestDistanceDriven = SaveData.Instance.GetFloat( ESaveDataKeyFloat.BestScore_Distance );
			lastPosition = Ball.transform.position;
		}
      
        // Takes whatever actualRotateSpeedMultiplier holds at this point as the value Restart goes
        // back to.
        startRotateSpeedMultiplier = actualRotateSpeedMultiplier;
        startRotateSpeedIncreaseRate = currRotateSpeedIncreaseRate;
		
        currDonutSpawnTime = maxDonutSpawnTime;
        currCaravanSpawnTime = maxCaravanSpawnTime;
        // Caravans start at the first wave's speed; Restart sets the same value again.
        caravanSpeed = caravanSpeedPerWaveConfig[ 0 ];

        // First spawns.
		caravanSpawnTimer = maxCaravanSpawnTime;
        avoidableSpawnTimer = maxAvoidableSpawnTime;

		DebrisManager = GameObject.FindObjectOfType< ParticleDebrisManager > ();

		UI_Controller.Instance.SwitchScreens( EScreenType.TapToStart );
		// After a rewarded ad finishes and the game restarts, the FTUE controller decides whether
		// to show the tutorial.
		UI_Controller.Instance.m_tActionRestartGameAfterAd = delegate( System.EventArgs EventArg )
		{
			ftueCont.CheckToShowFTUE();
		};

		// Saves every glow image's starting alpha in list order, one entry per image, so later
		// fades line up by index.
		foreach( var Image in UI_GlowImages )
		{
			var InitialAlpha = Image.color.a;
			UI_FadeGlowToValues.Add( InitialAlpha );
		}
	}
	
	/// <summary>
	/// Places numBarrels barrels on a ring barrelDistanceFromMiddle out, one at yaw 0 and the rest
	/// evenly after it; with 6 barrels they sit at 0, 60, 120 and so on. CentrePoint is turned as a
	/// pointer while it runs and is left at the last angle.
	/// </summary>
	public void SpawnBarrels()
	{
		float step = 360.0f / numBarrels;
		float angle = 0.0f;
		
		CentrePoint.transform.rotation = Quaternion.Euler( 0.0f, 0.0f, 0.0f );
		
		for( int i = 0; i < numBarrels; i++ )
		{
			// TransformPoint gives the point one unit ahead of CentrePoint in world space, which
			// is then scaled by the ring radius; the height is forced to 1.
			Vector3 targetPos = CentrePoint.transform.TransformPoint( Vector3.forward ) * barrelDistanceFromMiddle;
			targetPos.y = 1.0f;
			
			GameObject newBarrel = Instantiate( barrelPrefab, targetPos, CentrePoint.transform.rotation );

			barrelList.Add( newBarrel );

			angle += step;
			CentrePoint.transform.rotation = Quaternion.Euler( 0.0f, angle, 0.0f );
		}
	}

	/// <summary>
	/// Rebuilds the lane countdown array with a random start delay for each lane and appends one
	/// spawn entry per lane, turning CentrePoint step by step around a full circle. Called from
	/// every StartGameNow; Restart clears the spawn entries.
	/// </summary>
	public void CreateCaravanSpawnPoints()
	{
		float step = 360.0f / numLanes;
		float angle = 0.0f;

		caravanSpawnController = new float[ numLanes ];
		
		CentrePoint.transform.rotation = Quaternion.Euler( 0.0f, 0.0f, 0.0f );
		
		for( int i = 0; i < numLanes; i++ )
		{
			// Lane distance is the boundary radius plus half the caravan's length plus
			// caravanExtraSpawnDistance, so a caravan starts fully outside the play area. With
			// scale 20, caravan length 2 and the default 20: 11 + 1 + 20 = 32 units.
			Vector3 spawnPos = CentrePoint.transform.TransformPoint( Vector3.forward ) * ( ( DriveableArea.transform.localScale.x + 2 ) / 2 + caravanPrefab.transform.localScale.z / 2 + caravanExtraSpawnDistance );
			spawnPos.y = spawnHeight;
			
			CaravanSpawn newSpawnPoint = new CaravanSpawn();
			newSpawnPoint.position = spawnPos;
			// Yaw turned 180 degrees from the outward direction so a caravan spawned here faces
			// the centre.
			newSpawnPoint.rotation = Quaternion.Euler( 0.0f, CentrePoint.transform.rotation.eulerAngles.y - 180.0f, 0.0f );
			
			caravanSpawnList.Add( newSpawnPoint );
			// Lanes start with a random wait between 0 and individualSpawnPointDelay so they don't
			// all become ready together.
			caravanSpawnController[ i ] = UnityEngine.Random.Range( 0.0f, individualSpawnPointDelay );
			
			angle += step;
			CentrePoint.transform.rotation = Quaternion.Euler( 0.0f, angle, 0.0f );
		}
	}

    /// <summary>
    /// Replaces either the gameplay car under TheCar or the preview car on the shop stand with the
    /// store's prefab at carNumber. Does nothing when CharacterStoreManager is unset.
    /// </summary>
    public void SwapCar( CarType eSwapTarget, int carNumber ){

		if( CharacterStoreManager != null)
		{
			switch( eSwapTarget )
			{
				case CarType.e_Gameplay:
					// The gameplay car is swapped only if one already exists, so the car built in
					// Start is needed first.
					if( CurrentCar != null )
					{
						Destroy( CurrentCar );
						CurrentCar = Instantiate( CharacterStoreManager.m_tAllHorseProperties[ carNumber ].carPrefab, TheCar.transform.position, TheCar.transform.rotation );
						CurrentCar.transform.parent = TheCar.transform;
						CurrentCarController = CharacterStoreManager.m_tAllHorseProperties[ carNumber ];
						CurrentGameCarNum = carNumber;
					}
					break;
				case CarType.e_Shop:
					if( currentShopCar != null )
					{
						Destroy( currentShopCar );
					}
					currentShopCar = Instantiate( CharacterStoreManager.m_tAllHorseProperties[ carNumber ].carPrefab, shopCarPosition.transform.position, shopCarPosition.transform.rotation );
					currentShopCar.transform.parent = shopCarPosition.transform;
					currentShopCar.gameObject.name = CharacterStoreManager.m_tAllHorseProperties[ carNumber ].m_sName;
					currentShopCarNum = carNumber;
					
					// Car prefab components colliders... auch.
					foreach( Transform t in shopCarPosition.GetComponentsInChildren< Transform >( true ) )
					{
						// Every object under the shop stand, inactive ones included, takes the
						// stand's layer so the shop camera renders the new car's parts.
						t.gameObject.layer = shopCarPosition.layer;
					}
					
					// No parts of the car get used in shop.
					if( !bParticlesInShop )
					{
						foreach( ParticleSystem p in shopCarPosition.GetComponentsInChildren< ParticleSystem >( true ) )
						{
							if( p.gameObject.activeSelf )
							{
								p.gameObject.SetActive( false );
							}
						}
					}
					
					// Only on the first preview after the shop camera was off: the prefab's x
					// scale is handed to the store manager as its target and the car starts at
					// zero size, which the store manager can grow from.
					if( !shopCarCamera.activeSelf )
					{
						shopCarCamera.SetActive( true );
						
						CharacterStoreManager.targetScale = currentShopCar.transform.localScale.x;
						currentShopCar.transform.localScale = new Vector3( 0.0f, 0.0f, 0.0f );
					}
					break;
				default:
					break;
			}
		}
    }
	
	/// <summary>
	/// Starts the store manager's scaling coroutine with bEnlarging cleared instead of destroying
	/// the car here, and points the shop selection back at the car in play.
	/// </summary>
	public void DestroyShopCar()
	{
		CharacterStoreManager.StopRotation();

		if( currentShopCar != null )
		{
			CharacterStoreManager.bEnlarging = false;
			CharacterStoreManager.StartCoroutine( CharacterStoreManager.ScaleCar() );
			currentShopCarNum = CurrentGameCarNum;
		}
	}
	
	// Fairly self contained, random angles are being calculated inside,
	// so it's easy to miss spot if a variable isn't set.
	public Quaternion GetDonutRotation()
	{
		// Picks a random tilt whose X and Z angles each lie between their min and max in either
		// direction, drawing again whenever a value lands inside the min band. Each loop ends only
		// if its max is larger than its min.
		float angleX = 0.0f;
		float angleZ = 0.0f;

		while( angleX > -minDonutLaunchX && angleX < minDonutLaunchX )
        {
			angleX = UnityEngine.Random.Range( -maxDonutLaunchX, maxDonutLaunchX );
		}
		
		while( angleZ > -minDonutLaunchZ && angleZ < minDonutLaunchZ )
        {
			angleZ = UnityEngine.Random.Range( -maxDonutLaunchZ, maxDonutLaunchZ );
		}
		
		return Quaternion.Euler( angleX, 0.0f, angleZ );
	}

	public enum ObjectType
	{
		e_Donut,
		e_Granny,
		e_Baddy,
		e_Caravan
	}

    /// <summary>
    /// Creates one object of the given kind, adds it to its tracking list and hands it its speed
    /// and a back reference where the prefab has the matching component.
    /// </summary>
    public void SpawnNew( ObjectType type )
    {
        switch(type)
        {
			case ObjectType.e_Donut:
				CentrePoint.transform.rotation = Quaternion.Euler( 0, UnityEngine.Random.Range( 0, 360 ), 0 );
				// Random direction from CentrePoint at a distance between one unit beyond the
				// barrel ring and the boundary radius, dropped from spawnHeight; with scale 20 and
				// the default ring of 3, between 4 and 11 units out.
				Vector3 donutPos = CentrePoint.transform.TransformPoint( Vector3.forward ) *
				(UnityEngine.Random.Range( barrelDistanceFromMiddle + 1.0f, ( DriveableArea.transform.localScale.x + 2 ) / 2 ) );
				donutPos.y = spawnHeight;
            	GameObject newDonut = Instantiate( DonutPrefab, donutPos, Quaternion.identity );
            	donutList.Add( newDonut );
				break;
            case ObjectType.e_Granny:
			
				CentrePoint.transform.rotation = Quaternion.Euler( 0, UnityEngine.Random.Range( 0, 360 ), 0 );

				// Grannies start at CentrePoint itself, facing the random yaw set just above.
				Vector3 grannyPos = CentrePoint.transform.position;
	            GameObject newGranny = Instantiate( GrannyPrefab, grannyPos, CentrePoint.transform.rotation );
	            grannyList.Add( newGranny );
	            
	            GrannyWalk walk = newGranny.GetComponent< GrannyWalk >();
	            if( walk != null )
	            {
	                walk.logicRef = this;
	                walk.Speed = grannySpeed;
	            }
                break;
            case ObjectType.e_Baddy:
	            // Baddies spawn at the baddy spawn point's x and z but on the ground at y 0.
	            Vector3 baddyPos = new Vector3( BaddySpawnPoint.transform.position.x, 0, BaddySpawnPoint.transform.position.z );
	            GameObject newBaddy = Instantiate( BaddyPrefab, baddyPos, BaddySpawnPoint.transform.rotation );
	            baddyList.Add( newBaddy );
			
				BaddyWalk baddyWalk = newBaddy.GetComponent< BaddyWalk >();
	            if( baddyWalk != null )
	            {
	                baddyWalk.logicRef = this;
	                baddyWalk.Speed = baddySpeed;
	            }
                break;
			case ObjectType.e_Caravan:
			
				CentrePoint.transform.rotation = Quaternion.Euler( 0, UnityEngine.Random.Range( 0, 360 ), 0 );
				
				GameObject newCaravanObject;

				int spawnPoint;

				// Outside the tutorial the lane comes from the countdowns; in the tutorial a
				// random slot of the FTUE's allowed lanes is picked, and the lane number is read
				// from that slot below.
				if( !bFtueActive )
					spawnPoint = FindCaravanSpawnPoint( caravanSpawnController );
				else
					spawnPoint = UnityEngine.Random.Range( 0, ftueCont.FtueAcceptableCaravanSpawnPoints.Length );

				// FindCaravanSpawnPoint returns -1 when no lane has finished its delay, and then
				// nothing spawns this time.
				if( spawnPoint > -1 ){
					
					if( !bFtueActive ){
						newCaravanObject = Instantiate( caravanPrefab, caravanSpawnList[ spawnPoint ].position, caravanSpawnList[ spawnPoint ].rotation );
					}
					else
					{
						newCaravanObject = Instantiate( caravanPrefab, caravanSpawnList[ ftueCont.FtueAcceptableCaravanSpawnPoints[ spawnPoint ] ].position, caravanSpawnList[ ftueCont.FtueAcceptableCaravanSpawnPoints[ spawnPoint ] ].rotation );
						ftueCont.FtueCurrCaravans++;
					}
					caravanList.Add( newCaravanObject );
				
					CaravanController newCaravan = newCaravanObject.GetComponent< CaravanController >();
					if( newCaravan != null )
					{
						newCaravan.Init( this );
						
						if( !bFtueActive ){
							newCaravan.Speed = caravanSpeed;
						}
						else{
							newCaravan.Speed = ftueCont.FtueCaravanSpeed;
							newCaravan.ftueCont = ftueCont;
						}

						
						newCaravan.launchPower = caravanLaunchPower;
						newCaravan.bouncePowerY = caravanBouncePowerY;
						newCaravan.bouncePowerZ = caravanBouncePowerZ;
					}
					
					// Outside the tutorial the used lane waits a full individualSpawnPointDelay
					// again and the caravan counts toward the wave.
					if( !bFtueActive ){
						caravanSpawnController[ spawnPoint ] = individualSpawnPointDelay;
						UpdateCaravanWaveInfo();
					}
					else{
						ftueCont.SpawnCaravanLabel();
					}
				}
				break;
            default:
                Debug.Log("SpawnNew, invalid spawn type requested: " + type);
                break;
        }
    }

	/// <summary>
	/// Counts a caravan toward the current wave and, once the wave is full, moves to the next wave,
	/// starts an intermission and resets the spawn interval and caravan speed. Spawns during an
	/// intermission are not counted.
	/// </summary>
	void UpdateCaravanWaveInfo()
	{
		if( !bIntermissionTriggered ){
			caravansSpawnedThisWave++;
			
			// Example with waveSizeConfig {3, 5}: after the third caravan, currWave becomes 1, the
			// counter goes to 0 and the intermission begins; after five more, currWave stays at 1,
			// the last index.
			if( caravansSpawnedThisWave >= waveSizeConfig[ currWave ] ){
				if( currWave < waveSizeConfig.Length - 1 ){
					currWave++;
				}
				else{
					currWave = waveSizeConfig.Length - 1;
				}
				
				caravansSpawnedThisWave = 0;
				bIntermissionTriggered = true;
				
				// New spawning variables.
				currCaravanSpawnTime = maxCaravanSpawnTime;
				caravanSpeed = caravanSpeedPerWaveConfig[ currWave ];
			}	
		}
	}
	
	/// <summary>
	/// Gives the coins one donut is worth: 0 when no car controller is set, donutValue otherwise,
	/// multiplied when the save data shows the doubler is owned. For example 1 × 2 = 2 with the
	/// defaults.
	/// </summary>
	public int GetCurrentDonutPickupValue()
	{
		if( CurrentCarController != null )
		{
			if( SaveData.Instance.GetBool( ESaveDataKeyBool.OwnsDoubler ) ){
				return donutValue * donutIAPmultiplier;
			}

			return donutValue;
		}
		return 0;
    }
	
	/// <summary>
	/// Handles a hit reported for an object, chosen by its tag; bCollidedByPlayer separates the
	/// car's hits, which score or end the round, from other hits, which just remove the object.
	/// </summary>
	public void CollideWith( GameObject collided, bool bCollidedByPlayer )
	{
		string collideTag = collided.tag;
		
		switch( collideTag )
		{
			case "Donut":
				if( bCollideDonuts )
				{
					// Object.Destroy takes effect at the end of the frame, so the donut's position
					// can still be read below for the coin popup and the impact effect.
					donutList.Remove( collided );
					Destroy( collided );
					
					if( bCollidedByPlayer )
					{
						if( UICon != null )
						{
                            int collectedValue = GetCurrentDonutPickupValue();
                            // Converts the donut's world position to the game camera's viewport
                            // and then into the UI camera's world space, so the coin animation
                            // starts where the donut appeared on screen.
                            Vector3 onScreenPos = GameCamRef.WorldToViewportPoint( collided.transform.position );
                            UICon.AddCoins( UICamRef.ViewportToWorldPoint( onScreenPos ), collectedValue, collectedValue );
                        }
						
						AudioStuff.Play( "TG_sfx_Collect_Donut" );
						
						// Always an impact.
						Instantiate( DonutExplosionPrefab, collided.transform.position, Quaternion.identity );
						
						// Report the kill to mission manager.
						UI_Controller.Instance.IncrementMission( ESaveDataKeyMission.DonutsHit, 1 );
						UI_Controller.Instance.IncrementMission( ESaveDataKeyMission.TotalDonutsHit, 1 );
					}
				}
				break;
			case "Granny":
				if( bCollideGrannies )
				{
					// GrannyHit stops repeated contacts with the same granny from reporting the
					// mission or ending the round more than once.
					if( bCollidedByPlayer )
					{
						// Collide with a granny.
						if( collided.GetComponent< GrannyWalk >().GrannyHit == false )
						{
							// Report the kill to mission manager.
							UI_Controller.Instance.IncrementMission( ESaveDataKeyMission.TotalGrannysHit, 1 );

							collided.GetComponent< GrannyWalk >().GrannyHit = true;
							bGameOver = true;
							GOreason = "Granny";
							GameOverFunc();
						}
					}
					else
					{
						// Grannies hit by anything other than the car are removed without ending
						// the round.
						grannyList.Remove( collided );
						Destroy( collided );
					}
				}
				break;
			case "Barrel":
				if( bCollidedByPlayer )
				{
					// Collide with a barrel.
					if( collided.GetComponent< BarrelController >().bBarrelHit == false )
					{
						// Marking the barrel as hit keeps later contacts from calling GameOverFunc
						// again.
						collided.GetComponent< BarrelController >().bBarrelHit = true;
						bGameOver = true;
						GOreason = "Granny";
						GameOverFunc();
					}
				}
				break;
			case "Baddy":
				if( bCollidedByPlayer )
				{
					if( bCollideBaddies )
					{
						// Report the kill to mission manager.
						UI_Controller.Instance.IncrementMission( ESaveDataKeyMission.RobbersHit, 1 );
						UI_Controller.Instance.IncrementMission( ESaveDataKeyMission.TotalRobbersHit, 1 );

						// Leave a chalk outline where the baddy was hit.
						GameObject newChalkOutline = Instantiate( ChalkOutlinePrefab, collided.transform.position, GrannySpawnPoint.transform.rotation );
						// Chalk outlines stay until Restart clears them; ExtraChance keeps them.
						chalkList.Add( newChalkOutline );
						
						AudioStuff.Play( "Beep" );
						baddyList.Remove( collided );
						Destroy( collided );
					}
				}
				else
				{
					baddyList.Remove( collided );
					Destroy( collided );
				}
				break;
			case "Caravan":
				if( bCollidedByPlayer )
				{
				    if( bCollideCaravans )
					{
						// Each caravan the car smashes is one point, shown at once in the score
						// text.
						Score++;
						ScoreText.text = Score.ToString();

						if( !bFtueActive )
						{
							// Report the kill to mission manager.
							UI_Controller.Instance.IncrementMission( ESaveDataKeyMission.CaravansHit, 1 );
						}
						else
						{
							ftueCont.CheckFTUECaravansSmashed( 1 );
						}
						
						// New! Do a grrrreat explosion here.
						GameObject newExplosion = Instantiate( explosionPrefab, collided.transform.position, GrannySpawnPoint.transform.rotation );
						ExplosionPrefabs explosionController = newExplosion.GetComponentInChildren< ExplosionPrefabs >();
						explosionController.Init( DebrisManager );

						caravanList.Remove( collided );
						Destroy( collided );
						
						AudioStuff.PlayNoDelay( "TG_CaravanExplosion" );
					}
				}
				else
				{
					// Caravans hit by something other than the car still explode and are removed,
					// but score nothing.
					GameObject newExplosion = Instantiate( explosionPrefab, collided.transform.position, GrannySpawnPoint.transform.rotation );
					ExplosionPrefabs explosionController = newExplosion.GetComponentInChildren< ExplosionPrefabs >();
					explosionController.Init( DebrisManager );

					caravanList.Remove( collided );
					Destroy( collided );
				}

				// In the tutorial the caravan label is removed whether or not the car made the
				// hit.
				if( bFtueActive ){
					ftueCont.DestroyCaravanLabel();
				}
				break;
			default:
				Debug.Log("CollideWith, invalid spawn type requested: " + collideTag);
				break;
		}
        
    }

	/// <summary>
	/// Puts the bar, Ball and car back to the poses recorded in Start.
	/// </summary>
	public void ResetPosition()
	{
		RotatingBar.transform.rotation = BarStartRotation;
		Ball.transform.position = CarStartPosition;
		TheCar.transform.rotation = CarStartRotation;
	}

	/// <summary>
	/// Replaces both skid mark trails with fresh ones parented to the wheels, so marks from the
	/// last run don't carry over.
	/// </summary>
	public void ResetSkidMarks()
	{

		if( SkidMarkLeft != null )
        {
			Destroy( SkidMarkLeft );
		}

		SkidMarkLeft = Instantiate( SkidMarksPrefab, LeftWheel.transform.position, LeftWheel.transform.rotation );
		SkidMarkLeft.transform.SetParent( LeftWheel.transform );


		if( SkidMarkRight != null )
        {
			Destroy( SkidMarkRight );
		}

		SkidMarkRight = Instantiate( SkidMarksPrefab, RightWheel.transform.position, RightWheel.transform.rotation );
		SkidMarkRight.transform.SetParent( RightWheel.transform );
	}

    // For tapping screen after pausing.
    public void UnPauseGame()
    {
        // Clears the pause and hides the tap prompt; only acts when the game is paused.
        if( bPaused == true )
        {
			bPaused = false;
            tapToStartAnim.SetActive( false );
        }
    }

    public void PauseGame()
    {
        // Shows the pause screen only when not already paused, so repeated calls don't switch
        // screens again.
        if( bPaused == false )
        {
			bPaused = true;
			UI_Controller.Instance.SwitchScreens( EScreenType.PauseScreen );
        }
    }

	/// <summary>
	/// Clears the moving hazards and the barrels, which StartGameNow places again, but keeps the
	/// donuts, chalk, score and soft currency, then resumes
	/// without resetting them.
	/// </summary>
	public void ExtraChance()
	{
		// Stop it.
		bPaused = true;
		
		// Only the hazards are cleared; donuts and chalk outlines stay in the scene.
		ClearList( grannyList );
		ClearList( baddyList );
		ClearList( caravanList );

		if( bCreateBarrels ){
			ClearList( barrelList );
		}

		bGameOver = false;
		movementBuffer = 0.0f;

		currentActorSpawnTime = 0.0f;

		ResetPosition();
		// Passing false keeps the coins collected this run. bPaused set above stays true, so
		// Update holds until UnPauseGame is called.
		StartGameNow( false );

		// The best-score star is shown again if this run had already beaten the best.
		if( NewBest ){

			BestScoreStar.SetActive( true );
		}
	}

	/// <summary>
	/// Returns everything to the start of a run: clears every spawned list, restores start poses,
	/// speeds, timers, wave and mission state, score and coin display, and shows the tap prompt
	/// again.
	/// </summary>
	public void Restart()
	{
		ClearList( donutList );
		ClearList( grannyList );
		ClearList( baddyList );
        ClearList( chalkList );
		ClearList( caravanList );

		if( bCreateBarrels ){
			ClearList( barrelList );
		}
        
        // StartGameNow appends a fresh set of lanes, so the old entries are dropped here. The loop
        // that follows needs caravanSpawnController to exist, which means StartGameNow has run at
        // least once.
        caravanSpawnList.Clear();
		for( int i = 0; i < caravanSpawnController.Length; i++ )
			caravanSpawnController[ i ] = UnityEngine.Random.Range( 0.0f, individualSpawnPointDelay );

		ResetPosition();
		
		// Speed goes back to the values captured in Start, and the damper returns to 1, its full,
		// undamped value.
		actualRotateSpeedMultiplier = startRotateSpeedMultiplier;
		currRotateSpeedIncreaseRate = startRotateSpeedIncreaseRate;
		movementBuffer = 0.0f;
		rotateSpeedDamper = 1.0f;

		currDonutSpawnTime = maxDonutSpawnTime;
		currCaravanSpawnTime = maxCaravanSpawnTime;
		currAvoidableSpawnTime = maxAvoidableSpawnTime;
		timePlaying = 0.0f;

		bMissionInitialDisplayed = false;
		currMissionDisplayTime = 0.0f;
		bCompletingMission = false;
		bMissionSoftCurrencyAwarded = false;
		currSoftCurrencyAwardTime = 0.0f;

		donutSpawnTimer = 0.0f;
		caravanSpawnTimer = maxCaravanSpawnTime;
		caravanSpeed = caravanSpeedPerWaveConfig[ 0 ];
		
		currWave = 0;
		currWaveIntermissionTime = 0.0f;
		caravansSpawnedThisWave = 0;
		bIntermissionTriggered = false;
		currWaveTime = 0.0f;

		avoidableSpawnTimer = maxAvoidableSpawnTime;
		
		currentActorSpawnTime = 0.0f;

		DonutsDone = 0;
		Score = 0;
		NewBest = false;

		ResetSkidMarks();
        
		if( bDistanceScore ) {
			distanceDriven = 0.0f;
			lastPosition = Ball.transform.position;
		}

		bGameOver = false;

		// DebrisManager comes from FindObjectOfType in Start, so the scene needs a
		// ParticleDebrisManager for this call.
		DebrisManager.CleanList();

		bDoneFirstTouch = false;
		tapToStartAnim.SetActive(true);

		productionOffice.SetActive( true );
		
		UICon.m_tCoinCounterManager.ClearTimer();
		UICon.m_tCoinCounterManager.SetInGameSoftCurrencyText( 0 );
	}
	
	/// <summary>
	/// Destroys and removes every object in the list by taking the first entry Count times, so the
	/// list is empty afterwards.
	/// </summary>
	private void ClearList( List< GameObject > list )
	{
		int listCount = list.Count;
		for( int i = 0; i < listCount; ++i )
		{
			GameObject currObj = list[ 0 ];
			list.Remove( currObj );
			Destroy( currObj );
		}
	}
	
    /// <summary>
    /// Shows the star and plays the bell the first time this run beats the saved best, by distance
    /// in distance mode or by score otherwise; NewBest blocks repeats. Within this class it is
    /// called only from Update's distance-score step.
    /// </summary>
    private void ShowBestScoreStar()
    {
        if( bDistanceScore ){
            if( distanceDriven > bestDistanceDriven &&
                NewBest == false ){

                NewBest = true;
                BestScoreStar.SetActive( true );

                AudioStuff.Play( "Bell" );
            }
        }
        else{
            if( Score > BestScore &&
                NewBest == false ){
                
                NewBest = true;
                BestScoreStar.SetActive( true );
                
                AudioStuff.Play( "Bell" );
            }
        }
    }
	
	public void SpawnGameOverExplosion()
	{
		gameOverExplosion = Instantiate( GameOverExplosionPrefab, CentrePoint.transform.position, Quaternion.identity );
		AudioStuff.PlayNoDelay( "TG_GameOver_Explosion" );
	}
	
    /// <summary>
    /// Ends the round on the UI side: picks a random message for the reason, offers the rewarded ad
    /// screen or the game-over screen, posts the score, stops gameplay audio, fades the glow images
    /// back in, saves missions and sends the end-of-game analytics event.
    /// </summary>
    public void GameOverFunc()
    {
		if (GOreason == "Granny") {
            GOexplain.text = GOgranny [UnityEngine.Random.Range (0, GOgranny.Length)];
		}
        else if( GOreason == "Robber" )
        {
            GOexplain.text = GOrobber[ UnityEngine.Random.Range( 0, GOrobber.Length ) ];
        }
        else if( GOreason == "Boundry" )
        {
            GOexplain.text = GOboundry[ UnityEngine.Random.Range( 0, GOboundry.Length ) ];
        }

		UICon.m_tCoinCounterManager.ClearTimer();


		// The ad screen is shown only when this run's coins reach minDonutsToShowDobler and a
		// rewarded ad is ready; otherwise the game-over screen shows and a new mission is made if
		// the last one was completed or none is active.
		if( UICon.m_tCoinCounterManager.inGameCurrentSoftCurrency >= minDonutsToShowDobler && UnityShared.Ads.AdManager.Instance.isAdAvailable( EAdType.Reward, EAdService.UnityAds ) )
		{
			UI_Controller.Instance.SwitchScreens( EScreenType.WatchAd );
		}
		else
		{
			UI_Controller.Instance.SwitchScreens( EScreenType.GameOver );

			// Mission generation.
			if( UICon.m_tMissionManager.bMissionCompleted || !UICon.m_tMissionManager.CheckForActiveMission() )
				UICon.m_tMissionManager.CreateNewMission();
		}

		// In distance mode the metres driven, cut to a whole number, stand in for the score.
		UI_Controller.Instance.SetScore( bDistanceScore ? (int) distanceDriven : Score );
		ScoreText.gameObject.SetActive( true );

		// Clearing HasBegun stops Update's gameplay block until StartGameNow runs again.
		HasBegun = false;

		// Switch the music.
		StopGamePlaySound();

		// Set the UI images that have been inset by Designers.
		int index = 0;
		// Each image fades back to the alpha saved for it in Start, matched by position in the
		// list.
		foreach( var UIImage in UI_GlowImages )
		{
			StartCoroutine( UI_FadeImageFadeInCoRoutine( UIImage, UI_FadeGlowToValues[ index ] ) );
			index++;
		}

		UICon.m_tMissionManager.SaveMissionData();

		GameEndEvent I_Event = new GameEndEvent();
		I_Event.SetEndGameData(	UICon.m_tCoinCounterManager.inGameCurrentSoftCurrency,
								bDistanceScore ? (int) distanceDriven : Score );
		AnalyticsManager.Get().SendEvent( I_Event );
    }

	/// <summary>
	/// Chooses tutorial or normal movement values and records which mode is active;
	/// actualRotateSpeedMultiplier set here is what CheckSpeedIncrease then grows.
	/// </summary>
	public void SetInitialMovementParameters( bool bFTUE )
	{
		if( bFTUE )
		{
			bFtueActive = true;

			actualRotateSpeedMultiplier = ftueCont.FtueRotateSpeed;
			actualInBufferSpeed = ftueCont.FtueInBufferSpeed;
			actualOutBufferSpeed = ftueCont.FtueOutBufferSpeed;
		}
		else
		{
			bFtueActive = false;

			actualRotateSpeedMultiplier = rotateSpeedMultiplier;
			actualInBufferSpeed = inBufferSpeed;
			actualOutBufferSpeed = outBufferSpeed;
		}
	}

	private void StartGamePlaySound()
	{	
		AudioStuff.Stop( "Music" );
		AudioStuff.PlayNoDelay( "TG_Amb_01" );

        TheCar.GetComponent<CarDriftSound>().UnMuteEngine();
	}
	
	private void StopGamePlaySound()
	{
		AudioStuff.PlayNoDelay( "Music" );
		AudioStuff.Stop( "TG_Amb_01" );

        TheCar.GetComponent<CarDriftSound>().MuteDrifting();
		TheCar.GetComponent<CarDriftSound>().MuteEngine();

		AudioStuff.PlayNoDelay( "TG_ui_Game_Over" );
	}
	
	/// <summary>
	/// Starts a run: sets HasBegun, switches to gameplay audio, removes any leftover game-over
	/// explosion, places barrels if enabled, rebuilds the caravan lanes, optionally zeroes the coin
	/// display, caches the mission state, hides the shop camera, fades out glow images and reads
	/// the vibration setting.
	/// </summary>
	public void StartGameNow( bool bResetSoftCurrency )
	{
		HasBegun = true;
		StartGamePlaySound();

		if( gameOverExplosion != null )
		{
			// DestroyImmediate removes the old explosion right away rather than at the end of the
			// frame, so it is gone before this run's first frame.
			DestroyImmediate( gameOverExplosion );
			gameOverExplosion = null;
		}
		
		if( bCreateBarrels ){
			SpawnBarrels();
		}

		CreateCaravanSpawnPoints();

		if( UICon != null && bResetSoftCurrency )
		{
			UICon.m_tCoinCounterManager.SetInGameSoftCurrencyText( 0 );
		}

		// Cached once per start so Update doesn't query the mission manager each frame.
		haveActiveMission = CheckForActiveMission();

		// Turn off shop as we're now in gameplay!
		shopCarCamera.SetActive( false );


		// Turn off UI fire because we're in game now!
		foreach( var UIImage in UI_GlowImages )
		{
			StartCoroutine( UI_FadeImageFadeOutCoRoutine( UIImage, 0.0f ) );
		}

		bVibrates = SaveData.Instance.GetBool( ESaveDataKeyBool.Vibrates );
	}


	/// <summary>
	/// Drives the mission bar's animator through its bMovingOn parameter; Update reads the same
	/// parameter back to tell whether the bar is showing.
	/// </summary>
	public void AdjustMissionBar( bool bTurnOn )
	{
		// Animate it, toggle custom bool, read via animator controller.
		UICon.m_tMissionManager.missionBarAnimation.SetBool( "bMovingOn", bTurnOn );
	}

	public void TriggerMissionComplete()
	{
		bCompletingMission = true;

		AdjustMissionBar( true );
	}

	public void DismissMissionComplete()
	{
		bCompletingMission = false;
		AdjustMissionBar( false );
	}

	public bool CheckForActiveMission()
	{
		return UICon.m_tMissionManager.CheckForActiveMission();
	}

	public void SwapTheCharPostTrial()
	{
		
	}

	/// <summary>
	/// Ends the round from the middle: explosion, a countdown to GameOverFunc, hiding the
	/// production office and a spin. desiredSkidTime is swapped to middleGameOverDelay so the spin
	/// and the countdown both take that long.
	/// </summary>
	public void TriggerMiddleGameOver()
	{
		bHitMiddle = true;
		SpawnGameOverExplosion();
		StartCoroutine( GameOverCountdown() );

		// Leave the countdown the same.
		spinTimeToRemember = desiredSkidTime;
		// The normal spin time is kept in spinTimeToRemember and put back by GameOverCountdown
		// when it finishes.
		desiredSkidTime = middleGameOverDelay;

		// Lose the production office.
		productionOffice.SetActive( false );

		TriggerSpin();
	}

	/// <summary>
	/// Stops steering, since Update steers only while bSkidding is false. It also sets the Ball
	/// drifting outward and starts DoSpin from the current bar speed and spin rate.
	/// </summary>
	public void TriggerSpin()
	{
		// Stop steering and start spin out to game over!
		bSkidding = true;

		// -0.2 is the outward end of movementBuffer's range, so DoSpin pushes the Ball 0.2 units
		// outward each frame.
		movementBuffer = -0.2f;
		gameOverRotateSpeedStart = baseRotateSpeed;
		startSpinSpeed = spinSpeed;
		StartCoroutine( DoSpin() );
	}

	/// <summary>
	/// Each frame moves the Ball outward, slows the bar linearly from its speed at the trigger to
	/// zero and spins the car, until desiredSkidTime has passed. For example with desiredSkidTime
	/// 1, at 0.5 seconds the bar runs at half its starting speed.
	/// </summary>
	IEnumerator DoSpin()
	{
		while( percentageComplete < 1f )
		{
			currSkidTime += Time.deltaTime;
			percentageComplete = currSkidTime / desiredSkidTime;

			Ball.transform.Translate( ( Vector3.right * -movementBuffer ) );
            baseRotateSpeed = Mathf.Lerp( gameOverRotateSpeedStart, 0.0f, percentageComplete );

            TheCar.transform.Rotate( 0f, -spinSpeed * Time.deltaTime, 0f );

            yield return null;
		}
		
		
		// The round stops here; the spin counters go back to zero so the next spin starts from the
		// beginning.
		bGameOver = true;
		currSkidTime = 0.0f;
		percentageComplete = 0.0f;
		bSkidding = false;

		// Don't trigger game over event if the game over event was the middle: GameOverCountdown
		// ends that run, on this frame before or after this.
		if( !bHitMiddle )
		{
			if( !bFtueActive )
			{
				GOreason = "Boundry";
				GameOverFunc();
			}
			else
			{
				ftueCont.RestartFTUE();
			}
		}
		bHitMiddle = false;
	}
	
	/// <summary>
	/// Waits middleGameOverDelay seconds, restores the normal spin time and shows the game-over UI
	/// for a middle hit.
	/// </summary>
	IEnumerator GameOverCountdown()
	{
		while( currGameOverDelay < middleGameOverDelay )
		{
			currGameOverDelay += Time.deltaTime;
			yield return null;
		}

		// Reset vars and such.
		currGameOverDelay = 0f;
		desiredSkidTime = spinTimeToRemember;
		
		// Trigger the UI.
		GameOverFunc();
	}

	/// <summary>
	/// Adds this frame's time to the timer and spawns once it reaches the threshold, returning the
	/// new timer value. On a spawn it returns 0, dropping any overshoot, even when SpawnNew found
	/// no free caravan lane.
	/// </summary>
	private float CheckToSpawn( ObjectType type, float timer, float spawnThreshold )
	{
		timer += Time.deltaTime;
		// Time to spawn!
		if( timer >= spawnThreshold )
		{
			SpawnNew( type );
			return 0;
		}
		else
		{
			return timer;
		}
	}

	/// <summary>
	/// Returns a value slid linearly by elapsed time over timeToComplete: from max to min when
	/// decreasing, else min to max. The incoming rateToAdjust is not used in the result. Mathf.Lerp
	/// clamps, so past timeToComplete it stays at the end value. Example: max 5, min 1, 30 s, 15 s
	/// elapsed gives 3.
	/// </summary>
	private float AdjustRate( float rateToAdjust, float timeToComplete, bool bDecreasing, float rateMin, float rateMax, float timeTracker )
	{
		// Adjust the game difficulty.
		float timePercentage = timeTracker / timeToComplete;

		if( bDecreasing )
		{
			rateToAdjust = Mathf.Lerp( rateMax, rateMin, timePercentage );
		}
		else
		{
			rateToAdjust = Mathf.Lerp( rateMin, rateMax, timePercentage );
		}

		return rateToAdjust;
	}

	/// <summary>
	/// Sets the bar's turn speed for this frame; outside the tutorial both the multiplier and its
	/// growth rate rise with time, so the speed-up itself speeds up.
	/// </summary>
	private void CheckSpeedIncrease()
	{
		if( !bFtueActive ){
	        actualRotateSpeedMultiplier += currRotateSpeedIncreaseRate * Time.deltaTime;
        	currRotateSpeedIncreaseRate += rotateSpeedIncreaseRate * Time.deltaTime;
		}
        // The further out the Ball is, the slower the bar turns, 140 degrees a second less per
        // unit of local x. Example: multiplier 100, x 0.5 gives 30; x 0.7 gives 2, which the sound
        // receives before the floor below lifts the bar's value to 20.
        baseRotateSpeed = actualRotateSpeedMultiplier - Ball.transform.localPosition.x * 140f;
        TheCar.GetComponent<CarDriftSound>().SetBaseSpeed(baseRotateSpeed);

        if (baseRotateSpeed < 20f)
        {
            baseRotateSpeed = 20f;
        }
	}

	/// <summary>
	/// Runs gameplay only when not paused, not over and a run has begun. Until the first tap it
	/// only waits for that tap. After it, normal play advances spawns and missions and the tutorial
	/// runs its current step; both then update speed, bar rotation, boundary checks, steering,
	/// distance score and camera.
	/// </summary>
	private void Update()
	{
		if( !bPaused && !bGameOver && HasBegun )
		{
			// Stop anything happening till after the first click.
			if( bDoneFirstTouch )
			{
				if( !bFtueActive )
				{
					timePlaying += Time.deltaTime;
					currWaveTime += Time.deltaTime;

					// Shortly after a run starts with an active mission, the mission bar slides
					// in, stays for initialMissionDisplayTime and slides out once per run.
					if( haveActiveMission && !bMissionInitialDisplayed && timePlaying >= timeToMissionTurnOn )
					{
						// Bring it on.
						if( !UICon.m_tMissionManager.missionBarAnimation.GetBool( "bMovingOn" ) )
						{
							AdjustMissionBar( true );
						}
						currMissionDisplayTime += Time.deltaTime;
						
						if( currMissionDisplayTime > initialMissionDisplayTime &&
						   UICon.m_tMissionManager.missionBarAnimation.GetBool( "bMovingOn" ) == true )
						{
							AdjustMissionBar( false );
							bMissionInitialDisplayed = true;
						}
					}
					
					// Give any bonus coins to player if we've completed the mission.
					if( bCompletingMission && !bMissionSoftCurrencyAwarded )
					{
						// The reward is collected once, desiredSoftCurrencyAwardTime seconds after
						// the mission completes.
						currSoftCurrencyAwardTime += Time.deltaTime;
						
						if( currSoftCurrencyAwardTime > desiredSoftCurrencyAwardTime )
						{
							UICon.m_tMissionManager.CollectMissionReward( UICon.m_tMissionManager.missionRewardTextInGame.GetComponentInParent< RectTransform >() );
							bMissionSoftCurrencyAwarded = true;
						}
					}

					// Caravan lane delays.
					for( int i = 0; i < caravanSpawnController.Length; ++i )
					{
						// Lane countdowns keep going down below zero; the longest-waiting lane
						// ends up most negative, which is what FindCaravanSpawnPoint looks for.
						caravanSpawnController[ i ] -= Time.deltaTime;
					}

					// Either decide to spawn a donut.
					if( bSpawnDonuts )
					{
						// The donut gap shrinks with total play time. With the defaults it is 5 s
						// at the start, 3 s at 15 s and 1 s from 30 s onward.
						donutSpawnTimer = CheckToSpawn( ObjectType.e_Donut, donutSpawnTimer, currDonutSpawnTime );
						currDonutSpawnTime = AdjustRate( currDonutSpawnTime, donutTimeToReachMinSpawn, true, minDonutSpawnTime, maxDonutSpawnTime, timePlaying );
					}

					// Yah... see above.
					if( bSpawnCaravans ){

						// Caravans use wave time instead of total time for their gap, so each new
						// wave starts back at the maximum gap.
						if( !bIntermissionTriggered ){

							caravanSpawnTimer = CheckToSpawn( ObjectType.e_Caravan, caravanSpawnTimer, currCaravanSpawnTime );
							currCaravanSpawnTime = AdjustRate( currCaravanSpawnTime, caravanTimeToReachMinSpawn, true, minCaravanSpawnTime, maxCaravanSpawnTime, currWaveTime );

						}else{

							currWaveIntermissionTime += Time.deltaTime;
							if( currWaveIntermissionTime > desiredWaveIntermissionTime ){

								currWaveIntermissionTime = 0.0f;
								currWaveTime = 0.0f;
								bIntermissionTriggered = false;
							}
						}
					}

					if( bSpawnGrannies )
					{

						// Grannies use the avoidable timer and tweakables.
						avoidableSpawnTimer = CheckToSpawn( ObjectType.e_Granny, avoidableSpawnTimer, currAvoidableSpawnTime );
						currAvoidableSpawnTime = AdjustRate( currAvoidableSpawnTime, avoidableTimeToReachMinSpawn, true, minAvoidableSpawnTime, maxAvoidableSpawnTime, timePlaying );
					}
				}
				else if( ftueCont.currentFTUEstate == FTUEController.FTUEstate.e_Drift )
				{
					// In the tutorial only the current step runs: the drift step times the
					// player's drift, and the smash step spawns a caravan whenever the FTUE
					// controller says to.
					ftueCont.CheckFTUEDriftTime();
				}
				else if( ftueCont.currentFTUEstate == FTUEController.FTUEstate.e_Smash )
				{
					if( ftueCont.CheckFTUECaravanSpawn() )
					{
						SpawnNew( ObjectType.e_Caravan );
					}
				}
				
				// Rotate speed tweaking...
				CheckSpeedIncrease();

				// New!
				TheCar.transform.localPosition = new Vector3( 0.85f, TheCar.transform.localPosition.y, -0.65f );

				// Finally, kick off the movement...
				RotatingBar.transform.Rotate( 0f, baseRotateSpeed * rotateSpeedDamper * -Time.deltaTime, 0f );
                // The main bar turns by the base speed times the damper, in the negative
                // direction; the crosser bar turns at a fixed 30 degrees a second.
                CrosserBar.transform.Rotate( 0f, 30f * Time.deltaTime, 0f );

                
                // Boundary nature. If ball is further from the centre point than the ground is, out of bounds!
                Vector3 constrainCarTo = ( DriveableArea.transform.localScale.x + 2 ) / 2 * Vector3.Normalize( Ball.transform.position - CentrePoint.transform.position ) + CentrePoint.transform.position;

                // Squared distance of the Ball from the world origin on the ground plane, compared
                // with the squared radii from Start.
                float distSq = Ball.transform.position.x * Ball.transform.position.x + Ball.transform.position.z * Ball.transform.position.z;
                if( IsOutOfBounds( distSq ) )
                {
					// With bPreventOutOfBounds the Ball is placed back on the boundary circle
					// around CentrePoint instead of spinning out.
					if( bPreventOutOfBounds )
						Ball.transform.position = constrainCarTo;
					else if( !bSkidding )
					{
						// In the tutorial leaving the boundary spins out until the FTUE reaches
						// its finished state, after which it restarts the tutorial instead.
						if( !bFtueActive ){
							TriggerSpin();
						}else{
							if( ftueCont.currentFTUEstate != FTUEController.FTUEstate.e_Finished ){
								TriggerSpin();
							}else{
								ftueCont.RestartFTUE();
							}
						}
					}
				}
				else if( bVibrates && IsOnDangerOutOfBounds( distSq ) )
				{
					// Inside the danger ring the phone vibrates at most once a second.
					if( fVibrationTimer >= 1 )
					{
						Handheld.Vibrate();
						fVibrationTimer = 0;
					}
					else
						fVibrationTimer += Time.deltaTime;
				}
				else
					fVibrationTimer = 1;

				// Don't steer if they're crashing!
                if( !bSkidding )
				{
					// New for this game! Ball and car configuration.
					if( Input.GetMouseButton( 0 ) )
					{
						// Holding the touch steers inward.
						TheCar.GetComponent<CarDriftSound>().SetDriftPressState();

						if( bPreventGoingInMiddle )
						{
							// Inward movement happens only while the Ball is beyond minMovementIn;
							// closer in than slowdownDistance, holding slows the bar instead. Both
							// checks use this frame's position, so both can apply in turn as the
							// Ball moves in.
							if( Ball.transform.localPosition.x > minMovementIn )
							{
								// The inward step grows by actualInBufferSpeed each second up to
								// 0.2. With the default 0.35, from 0 it takes about 0.57 s to
								// reach full inward speed, and from -0.2 about 1.14 s.
								if( movementBuffer < 0.2f ){
									movementBuffer += actualInBufferSpeed * Time.deltaTime;
									
									if( movementBuffer > 0.2f ){
										movementBuffer = 0.2f;
									}
								}
								
								Ball.transform.Translate( ( Vector3.right * -movementBuffer ) );
								// While the car's yaw is above 270 degrees it turns 0.6 degrees
								// per frame toward 270.
								if( TheCar.transform.localRotation.eulerAngles.y > 270.0f ){
									TheCar.transform.Rotate( 0f, -0.6f, 0.0f );
								}
							}
							else if( Ball.transform.localPosition.x < slowdownDistance )
							{
								// The damper falls at rotateSpeedDamperRateDown per second to a
								// floor of 0.1, so the bar keeps turning at a tenth of its speed
								// at least.
								rotateSpeedDamper -= Time.deltaTime * rotateSpeedDamperRateDown;
								
								if( rotateSpeedDamper < 0.1f ){
									rotateSpeedDamper = 0.1f;
								}
							}
						}
						else
						{
							// Without middle protection, holding always moves inward, with the
							// same step growth and car turn as above.
							if( movementBuffer < 0.2f ){
								movementBuffer += actualInBufferSpeed * Time.deltaTime;
								
								if( movementBuffer > 0.2f ){
									movementBuffer = 0.2f;
								}
							}
							
							Ball.transform.Translate( ( Vector3.right * -movementBuffer ) );
							if( TheCar.transform.localRotation.eulerAngles.y > 270.0f ){
								TheCar.transform.Rotate( 0f, -0.6f, 0.0f );
							}
						}
					}
					else
					{
						// Releasing brings the damper back up to 1 and lets the Ball drift
						// outward.
						TheCar.GetComponent<CarDriftSound>().SetDriftNoPressState();
						
						if( bPreventGoingInMiddle )
						{
							rotateSpeedDamper += Time.deltaTime * rotateSpeedDamperRateUp;
							if( rotateSpeedDamper > 1.0f ){
								rotateSpeedDamper = 1.0f;
							}
						}

						// The outward step grows by actualOutBufferSpeed each second until
						// movementBuffer reaches -0.2.
						if( movementBuffer > -0.2f ){
							movementBuffer -= actualOutBufferSpeed * Time.deltaTime;
							if( movementBuffer < -0.2f ){
								movementBuffer = -0.2f;
							}
						}
						
						Ball.transform.Translate( ( Vector3.right * -movementBuffer ) );
						// The Ball is never left closer in than minMovementIn after drifting.
						if( Ball.transform.localPosition.x < minMovementIn ){
							Ball.transform.localPosition = new Vector3( minMovementIn, Ball.transform.localPosition.y, Ball.transform.localPosition.z );
						}
						
						// Below 340 degrees the car turns back by 0.8 degrees per frame plus the
						// current buffer, which is less while the buffer is negative.
						if( TheCar.transform.localRotation.eulerAngles.y < 340.0f ){
							TheCar.transform.Rotate( 0f, 0.8f + movementBuffer, 0.0f );
						}
					}
				}
				
				
				// Debug stuff.
				if( bDrawBoundaryLine ){
					// Debug aid: draws the line from the centre to the boundary point in the
					// Ball's direction.
					if( !LineRenderer.enabled ){
                    	LineRenderer.enabled = true;
					}
					LineRenderer.SetPosition( 0, CentrePoint.transform.position );
					LineRenderer.SetPosition( 1, constrainCarTo );
				}
				
				
				// Distance score display option, does nothing unless in that scoring mode. Also allows player to hit best score star.
				if( bDistanceScore )
				{
					// Adds the Ball's movement since the last frame and derives speed in units per
					// second from it, then shows the total as whole metres.
					distanceDriven += Vector3.Distance( Ball.transform.position, lastPosition );
                    actualSpeed = ( lastPosition - Ball.transform.position ).magnitude / Time.deltaTime;
					
					lastPosition = Ball.transform.position;
					ScoreText.text = ( (int)distanceDriven ) + "m";
					
					ShowBestScoreStar();
				}

				// Neat little camera zoom.
				if( bCameraZoom )
				{
					// Camera distance follows the Ball's local x doubled; Vector3.Lerp clamps, so
					// x 0 gives the near camera and x 0.5 or more gives the far one.
					float ballXPos = Ball.transform.localPosition.x * 2;
					TheCamera.transform.position = Vector3.Lerp( CameraNear.transform.position, CameraFar.transform.position, ballXPos );
				}
			}
			else if( Input.GetMouseButtonDown( 0 ) )
			{
                // The first tap after StartGameNow turns on drift audio and starts gameplay; the
                // tap prompt is hidden only outside the tutorial.
                TheCar.GetComponent<CarDriftSound>().UnMuteDrifting();

                bDoneFirstTouch = true;

				if( !bFtueActive )
				{
					tapToStartAnim.SetActive( false );
				}
			}
		}
    }
    

    /// <summary>
    /// Returns the index of the most negative value, or -1 when none is below zero. Example: {0.5,
    /// -0.2, -1.1} gives 2, and {0.5, 0.1} gives -1. Ties keep the earlier index.
    /// </summary>
    private int FindCaravanSpawnPoint(float[] values)
	{
		float currBest = 0.0f;
		int index = -1;

		for( int i = 0; i < values.Length; ++i )
		{
			if( values[ i ] < currBest )
			{
				index = i;
				currBest = values[ i ];
			}
		}

		return index;
	}

	/// <summary>
	/// Activates the image and raises its alpha by UI_GlowImagesFadeChangeRate per second until it
	/// reaches the target, then sets the exact target to remove any overshoot.
	/// </summary>
	private IEnumerator UI_FadeImageFadeInCoRoutine( Image im, float alphaTo )
	{
		im.gameObject.SetActive( true );
		var alpha = im.color.a;
		while( alpha < alphaTo )
		{
			var col = im.color;
			alpha += UI_GlowImagesFadeChangeRate * Time.deltaTime;
			im.color = new Color( col.r, col.g, col.b, alpha );

			yield return null;
		}
		
		var col2 = im.color;
		im.color = new Color( col2.r, col2.g, col2.b, alphaTo );
	}

	/// <summary>
	/// Lowers the alpha at the same rate until it reaches the target, sets the target exactly, then
	/// deactivates the image.
	/// </summary>
	private IEnumerator UI_FadeImageFadeOutCoRoutine( Image im, float alphaTo )
	{
		var alpha = im.color.a;
		while( alpha > alphaTo )
		{
			var col = im.color;
			alpha -= UI_GlowImagesFadeChangeRate * Time.deltaTime;
			im.color = new Color( col.r, col.g, col.b, alpha );
			
			yield return null;
		}
		
		var col2 = im.color;
		im.color = new Color( col2.r, col2.g, col2.b, alphaTo );
		im.gameObject.SetActive( false );
    }
    

    /// <summary>
    /// True inside the ring between the danger radius and beyond; Update checks it only after the
    /// out-of-bounds test fails.
    /// </summary>
    private bool IsOnDangerOutOfBounds( float SquaredDistance )
    {
        return SquaredDistance > OutBoundsDangerZoneSquared;
    }

    /// <summary>
    /// Strictly beyond the boundary radius; a Ball exactly on the circle still counts as inside.
    /// </summary>
    private bool IsOutOfBounds( float SquaredDistance )
    {
        return SquaredDistance > OutBoundsSquared;
    }

	/// <summary>
	/// Sends a suspend analytics event on every pause or resume notification, while only pausing
	/// the game when a run is in progress and the app is being paused.
	/// </summary>
	private void OnApplicationPause( bool i_bPaused )
	{
		UnityShared.Analytics.AnalyticsManager.Get().SendEvent( new AppSuspendEvent() );

		// Written in this format so that I don't run this when HasBegun is set to false and nothing changes in-game.
		if( HasBegun && i_bPaused )
			PauseGame();
	}
}
