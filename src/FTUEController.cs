using UnityEngine;
using UnityShared.Analytics;

/// <summary>
/// The tutorial: a drift stage, then a caravan smash stage. Once both are done FTUEset is saved
/// and every run after is a normal one.
/// </summary>
public class FTUEController : MonoBehaviour
{
	public enum FTUEstate
	{
		e_Drift,
		e_Smash,
		e_Finished
	}

	public FTUEstate						currentFTUEstate = FTUEstate.e_Drift;

	[Header( "Drift stage" )]
	[Tooltip( "Seconds to drift without going out of bounds" )]
	public float							FtueDriftTime = 10f;

	[Header( "Smash stage" )]
	[Tooltip( "Caravans to smash to finish the tutorial" )]
	public int								FtueCaravansToSmash = 3;
	[Tooltip( "Lanes the tutorial's caravans may come from" )]
	public int[]							FtueAcceptableCaravanSpawnPoints;
	public int								FtueCurrCaravans = 0;
	public GameObject						caravanLabel;

	[Header( "Tutorial tweakables" )]
	public float							FtueCaravanSpeed = 1f;
	public float							FtueRotateSpeed = 60f;
	public float							FtueInBufferSpeed = 0.2f;
	public float							FtueOutBufferSpeed = 0.3f;

	private float							m_fDriftTime = 0f;
	private int								m_iCaravansSmashed = 0;
	private int								m_iDriftRetries = 0;
	private int								m_iSmashRetries = 0;

	/// <summary>
	/// Starts a run: the tutorial until FTUEset is saved, a normal run after.
	/// </summary>
	public void CheckToShowFTUE()
	{
		bool bFTUE = !SaveData.Instance.GetBool( ESaveDataKeyBool.FTUEset );

		UI_Controller.Instance.m_tMissionManager.ResetRunStats();
		TheLogic.Instance.SetInitialMovementParameters( bFTUE );
		UI_Controller.Instance.SwitchScreens( bFTUE ? EScreenType.FTUE : EScreenType.CoreGame );
		TheLogic.Instance.StartGameNow( true );
	}

	public void CheckFTUEDriftTime()
	{
		m_fDriftTime += Time.deltaTime;

		if( m_fDriftTime >= FtueDriftTime )
		{
			currentFTUEstate = FTUEstate.e_Smash;
		}
	}

	// One caravan at a time.
	public bool CheckFTUECaravanSpawn()
	{
		return FtueCurrCaravans == 0;
	}

	public void SpawnCaravanLabel()
	{
		caravanLabel.SetActive( true );
	}

	// A caravan has gone (smashed or crashed).
	public void DestroyCaravanLabel()
	{
		FtueCurrCaravans--;

		if( FtueCurrCaravans <= 0 )
		{
			FtueCurrCaravans = 0;
			caravanLabel.SetActive( false );
		}
	}

	public void CheckFTUECaravansSmashed( int i_iSmashed )
	{
		m_iCaravansSmashed += i_iSmashed;

		if( m_iCaravansSmashed >= FtueCaravansToSmash )
		{
			currentFTUEstate = FTUEstate.e_Finished;
			SaveData.Instance.SetBool( ESaveDataKeyBool.FTUEset, true );
		}
	}

	/// <summary>
	/// A failed stage is reported and played again. Once finished, a normal run starts.
	/// </summary>
	public void RestartFTUE()
	{
		TheLogic logic = TheLogic.Instance;

		if( currentFTUEstate == FTUEstate.e_Drift )
		{
			m_iDriftRetries++;
			AnalyticsManager.Get().SendEvent( new FTUEFailDriftEvent( (int)m_fDriftTime, m_iDriftRetries ) );
		}
		else if( currentFTUEstate == FTUEstate.e_Smash )
		{
			m_iSmashRetries++;
			AnalyticsManager.Get().SendEvent( new FTUEFailSmashEvent( m_iCaravansSmashed, m_iSmashRetries ) );
		}

		// Restart clears the caravans without telling us.
		logic.Restart();
		FtueCurrCaravans = 0;
		caravanLabel.SetActive( false );

		if( currentFTUEstate == FTUEstate.e_Finished )
		{
			CheckToShowFTUE();
			return;
		}

		m_fDriftTime = 0f;
		m_iCaravansSmashed = 0;
		logic.SetInitialMovementParameters( true );
		logic.StartGameNow( true );
	}
}
