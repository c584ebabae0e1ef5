/*
 * Hidden achievement that advances one step for every analytics event whose ID hash equals the
 * hash of "CarUnlocked", the name CarUnlockedEvent gives itself. The hash is set in both
 * constructors because the field is excluded from serialisation. CreateDeepCopyClone goes through
 * the copy constructor, so clones get the hash too.
 */
using UnityEngine;
using System;
using UnityShared.AchievementsSystem.Achievements;
using UnityShared.Utils;

[System.Serializable]
public class CarCollector : GenericAchievement
{
	[System.NonSerialized]
	protected ulong				m_iEventIDHash = 0;

	public CarCollector()
	:       base(TG_AchievementTypeIDs.CarCollector, "CarCollector", 
				AchievementVisibilityTypeID.Hidden,
				"CarCollector", 
				"CarCollector", 
				"CarCollector", 
				10)
	{
        m_iEventIDHash = HashUtils.Hash("CarUnlocked");
    }


	public CarCollector(CarCollector i_toCopy)
	:       base(i_toCopy)
	{
        m_iEventIDHash = HashUtils.Hash("CarUnlocked");
    }

	public override bool AnalyticEventOccurred(UnityShared.Analytics.AnalyticEvent i_eventData)
	{
		bool retVal = false;

		// Any event with the matching hash counts, without looking at its fields; true tells the
		// caller this event affected the achievement.
		if( i_eventData != null && i_eventData.GetIDHash() == m_iEventIDHash)
		{
			IncrementStepProgress();

			retVal = true;
		}

		return retVal;
	}

	public override GenericAchievement CreateDeepCopyClone()
	{
		GenericAchievement retVal = new CarCollector(this);

		return retVal;
	}
}
