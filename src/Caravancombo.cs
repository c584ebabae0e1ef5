/*
 * Hidden achievement that reads each "Game End" event and adds one step only when that single game
 * smashed at least 10 caravans. It counts qualifying games, not caravans.
 */
using UnityEngine;
using System;
using UnityShared.AchievementsSystem.Achievements;
using UnityShared.Utils;

[System.Serializable]
public class Caravancombo : GenericAchievement
{
	[System.NonSerialized]
	protected ulong				m_iEventIDHash = 0;

	public Caravancombo()
	:       base(TG_AchievementTypeIDs.Caravancombo, "Caravancombo", 
				AchievementVisibilityTypeID.Hidden,
			"Caravancombo", 
				"Caravancombo", 
				"Caravancombo", 
				1)
	{
		m_iEventIDHash = HashUtils.Hash("Game End");
    }


	public Caravancombo(Caravancombo i_toCopy)
	:       base(i_toCopy)
	{
		m_iEventIDHash = HashUtils.Hash("Game End");
    }

	public override bool AnalyticEventOccurred(UnityShared.Analytics.AnalyticEvent i_eventData)
	{
		bool retVal = false;

		if (i_eventData != null && i_eventData.GetIDHash() == m_iEventIDHash)
		{
			// Events with this hash have to be GameEndEvent instances, or the cast throws
			// InvalidCastException.
			GameEndEvent gameData = (GameEndEvent)i_eventData;

			// 9 smashes give nothing, while 10 or 25 each give exactly one step.
			if ( gameData.m_iCaravansSmashed >= 10 )
			{
				IncrementStepProgress();

				retVal = true;
			}
		}

		return retVal;
	}

	public override GenericAchievement CreateDeepCopyClone()
	{
		GenericAchievement retVal = new Caravancombo(this);

		return retVal;
	}
}
