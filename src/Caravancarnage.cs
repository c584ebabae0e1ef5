/*
 * Hidden achievement fed by analytics events whose ID hash equals the hash of "Game End". It adds
 * one step per caravan smashed in that game, so progress accumulates across games.
 */
using UnityEngine;
using System;
using UnityShared.AchievementsSystem.Achievements;
using UnityShared.Utils;

[System.Serializable]
public class Caravancarnage : GenericAchievement
{
	[System.NonSerialized]
	protected ulong				m_iEventIDHash = 0;

	public Caravancarnage()
	:       base(TG_AchievementTypeIDs.Caravancarnage, "Caravancarnage", 
				AchievementVisibilityTypeID.Hidden,
			"Caravancarnage", 
				"Caravancarnage", 
				"Caravancarnage", 
				1500)
	{
		m_iEventIDHash = HashUtils.Hash("Game End");
    }


	public Caravancarnage(Caravancarnage i_toCopy)
	:       base(i_toCopy)
	{
		m_iEventIDHash = HashUtils.Hash("Game End");
    }

	public override bool AnalyticEventOccurred(UnityShared.Analytics.AnalyticEvent i_eventData)
	{
		bool retVal = false;

		if (i_eventData != null && i_eventData.GetIDHash() == m_iEventIDHash)
		{
			// Any event carrying this hash has to be a GameEndEvent, since this cast throws
			// InvalidCastException for any other type.
			GameEndEvent gameData = (GameEndEvent)i_eventData;

			// A game with no smashes returns false and leaves progress untouched; 7 smashes make 7
			// IncrementStepProgress calls and return true.
			if ( gameData.m_iCaravansSmashed > 0 )
			{
				for( int i = 0; i < gameData.m_iCaravansSmashed; ++i)
				{
					IncrementStepProgress();
				}

				retVal = true;
			}
		}

		return retVal;
	}

	public override GenericAchievement CreateDeepCopyClone()
	{
		GenericAchievement retVal = new Caravancarnage(this);

		return retVal;
	}
}
