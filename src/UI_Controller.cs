using System;
using UnityEngine;
using UnityShared.Ads;
using UnityShared.Analytics;

/// <summary>
/// The UI's front: screens, coins, missions, the game-over score and the ad buttons.
/// </summary>
public class UI_Controller : MonoBehaviour
{
	public static UI_Controller				Instance { get; private set; }

	public EScreenType						m_eCurrentScreen;
	public UI_ScreenManager					m_tScreenManager;
	public UI_CoinCounterManager			m_tCoinCounterManager;
	public UI_MissionManager				m_tMissionManager;

	// Called when the ad shown before a new run closes.
	public Action<EventArgs>				m_tActionRestartGameAfterAd;

	private void Awake()
	{
		Instance = this;
	}

	private void Start()
	{
		// The extra chance video comes from Unity Ads (TheLogic asks that service if one is ready).
		AdManager.Instance.LoadAd( EAdType.Reward, EAdService.UnityAds );
	}

	public void SwitchScreens( EScreenType i_eScreenType )
	{
		m_tScreenManager.SwitchScreens( m_tScreenManager.GetScreen( i_eScreenType ) );
	}

	/// <summary>
	/// The value is banked at once; the coins count up on the run's counter.
	/// </summary>
	public void AddCoins( Vector3 i_tPosition, int i_iValue, int i_iCoins )
	{
		SaveData.Instance.SetInt( ESaveDataKeyInt.Coins, SaveData.Instance.GetInt( ESaveDataKeyInt.Coins ) + i_iValue );
		m_tCoinCounterManager.AddCoins( i_iCoins );
	}

	public void IncrementMission( ESaveDataKeyMission i_eStat, int i_iAmount )
	{
		m_tMissionManager.IncrementMission( i_eStat, i_iAmount );
	}

	/// <summary>
	/// The game-over score: a new best is saved, and the best is shown.
	/// </summary>
	public void SetScore( int i_iScore )
	{
		TheLogic logic = TheLogic.Instance;

		if( logic.bDistanceScore )
		{
			if( i_iScore > logic.bestDistanceDriven )
			{
				logic.bestDistanceDriven = i_iScore;
				SaveData.Instance.SetFloat( ESaveDataKeyFloat.BestScore_Distance, i_iScore );
			}
			logic.BestScoreText.text = ( (int)logic.bestDistanceDriven ) + "m";
		}
		else
		{
			if( i_iScore > logic.BestScore )
			{
				logic.BestScore = i_iScore;
				SaveData.Instance.SetInt( ESaveDataKeyInt.BestScore, i_iScore );
			}
			logic.BestScoreText.text = logic.BestScore.ToString();
		}
	}

	// Button: a new run after game over, behind an interstitial.
	public void RestartGame()
	{
		TheLogic.Instance.Restart();

		AdManager.Instance.SetInterstitialCallback( m_tActionRestartGameAfterAd );
		// No service took the ad: start the run anyway.
		if( !AdManager.Instance.ShowAd( EAdType.Interstital ) )
		{
			m_tActionRestartGameAfterAd( EventArgs.Empty );
		}
	}

	// Button (WatchAd screen): a rewarded video for an extra chance.
	public void WatchAdForExtraChance()
	{
		AdManager.Instance.SetRewardVideoCallback( ExtraChanceAdDone );
		AdManager.Instance.ShowAd( EAdType.Reward, EAdService.UnityAds );
	}

	// Button (WatchAd screen): no extra chance, on to game over.
	public void SkipExtraChance()
	{
		SwitchScreens( EScreenType.GameOver );

		// The mission step GameOverFunc leaves out when it offers the ad.
		if( m_tMissionManager.bMissionCompleted || !m_tMissionManager.CheckForActiveMission() )
			m_tMissionManager.CreateNewMission();
	}

	private void ExtraChanceAdDone( RewardVideoEventArgs i_tArgs )
	{
		if( i_tArgs.Result == RewardVideoEventArgs.RewardResult.Finished )
		{
			AnalyticsManager.Get().SendEvent( new ExtraChanceEvent() );
			SwitchScreens( EScreenType.CoreGame );
			TheLogic.Instance.ExtraChance();
		}
		else
		{
			SkipExtraChance();
		}

		AdManager.Instance.LoadAd( EAdType.Reward, EAdService.UnityAds );
	}
}
