using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One mission at a time, taken in turn from the table below. Stats named Total... count across
/// runs and are saved; the others count within one run.
/// </summary>
public class UI_MissionManager : MonoBehaviour
{
	private struct Mission
	{
		public ESaveDataKeyMission stat;
		public int goal;
		public int reward;

		public Mission( ESaveDataKeyMission i_eStat, int i_iGoal, int i_iReward )
		{
			stat = i_eStat;
			goal = i_iGoal;
			reward = i_iReward;
		}
	}

	private static readonly Mission[]		s_tMissions = new Mission[]
	{
		new Mission( ESaveDataKeyMission.DonutsHit, 10, 10 ),
		new Mission( ESaveDataKeyMission.CaravansHit, 5, 20 ),
		new Mission( ESaveDataKeyMission.TotalDonutsHit, 50, 30 ),
		new Mission( ESaveDataKeyMission.RobbersHit, 3, 20 ),
		new Mission( ESaveDataKeyMission.TotalRobbersHit, 15, 40 ),
		new Mission( ESaveDataKeyMission.TotalGrannysHit, 3, 25 ),
	};

	public Animator							missionBarAnimation;
	public Text								missionRewardTextInGame;
	public bool								bMissionCompleted = false;

	private int[]							m_iStats = new int[ Enum.GetValues( typeof( ESaveDataKeyMission ) ).Length ];

	private void Awake()
	{
		// The totals carry on from the save.
		foreach( ESaveDataKeyMission stat in Enum.GetValues( typeof( ESaveDataKeyMission ) ) )
		{
			if( IsTotal( stat ) )
				m_iStats[ (int)stat ] = SaveData.Instance.GetMission( stat );
		}

		ShowMission();
	}

	private static bool IsTotal( ESaveDataKeyMission i_eStat )
	{
		return i_eStat.ToString().StartsWith( "Total" );
	}

	// The saved Mission index counts the missions handed out; 0 means none yet.
	private Mission CurrentMission()
	{
		return s_tMissions[ ( SaveData.Instance.GetInt( ESaveDataKeyInt.Mission ) - 1 ) % s_tMissions.Length ];
	}

	public bool CheckForActiveMission()
	{
		return SaveData.Instance.GetInt( ESaveDataKeyInt.Mission ) > 0 && !bMissionCompleted;
	}

	public void CreateNewMission()
	{
		bMissionCompleted = false;
		SaveData.Instance.SetInt( ESaveDataKeyInt.Mission, SaveData.Instance.GetInt( ESaveDataKeyInt.Mission ) + 1 );

		// Its progress counts from now.
		ESaveDataKeyMission stat = CurrentMission().stat;
		m_iStats[ (int)stat ] = 0;
		if( IsTotal( stat ) )
			SaveData.Instance.SetMission( stat, 0 );

		ShowMission();
	}

	private void ShowMission()
	{
		if( SaveData.Instance.GetInt( ESaveDataKeyInt.Mission ) > 0 )
			missionRewardTextInGame.text = CurrentMission().reward.ToString();
	}

	// A new run: the per-run stats start again.
	public void ResetRunStats()
	{
		foreach( ESaveDataKeyMission stat in Enum.GetValues( typeof( ESaveDataKeyMission ) ) )
		{
			if( !IsTotal( stat ) )
				m_iStats[ (int)stat ] = 0;
		}
	}

	public void IncrementMission( ESaveDataKeyMission i_eStat, int i_iAmount )
	{
		m_iStats[ (int)i_eStat ] += i_iAmount;

		if( CheckForActiveMission() && CurrentMission().stat == i_eStat && m_iStats[ (int)i_eStat ] >= CurrentMission().goal )
		{
			bMissionCompleted = true;
			TheLogic.Instance.TriggerMissionComplete();
		}
	}

	public void SaveMissionData()
	{
		foreach( ESaveDataKeyMission stat in Enum.GetValues( typeof( ESaveDataKeyMission ) ) )
		{
			if( IsTotal( stat ) )
				SaveData.Instance.SetMission( stat, m_iStats[ (int)stat ] );
		}
	}

	/// <summary>
	/// Pays the mission's reward in coins and takes the bar away. The coins would fly from
	/// i_tFrom; the bank gets them at once.
	/// </summary>
	public void CollectMissionReward( RectTransform i_tFrom )
	{
		SaveData.Instance.SetInt( ESaveDataKeyInt.Coins, SaveData.Instance.GetInt( ESaveDataKeyInt.Coins ) + CurrentMission().reward );
		TheLogic.Instance.DismissMissionComplete();
	}
}
