/*
 * Hidden achievement whose step is taken by an event with the hash of "CarUnlocked". It registers
 * under "FIRST_CHARACTER" and is the one type here whose display strings differ from its name.
 */
using UnityEngine;
using System;
using UnityShared.AchievementsSystem.Achievements;
using UnityShared.Utils;


[System.Serializable]
public class UnlockAchievement : GenericAchievement
{
	[System.NonSerialized]
	protected ulong				m_iEventIDHash = 0;

	public UnlockAchievement()
	:       base(	TG_AchievementTypeIDs.Unlock1, "FIRST_CHARACTER", 
						AchievementVisibilityTypeID.Hidden,
						"Unlock Achievement", 
						"Unlock your first car", 
						"First car unlocked", 
						1){
        m_iEventIDHash = HashUtils.Hash("CarUnlocked");
    }


	public UnlockAchievement(UnlockAchievement i_toCopy)
	:       base(i_toCopy)
	{
    	// Recomputed rather than copied; the field initialiser leaves it at 0 until this line.
    	m_iEventIDHash = HashUtils.Hash("CarUnlocked");
    }

	public override bool AnalyticEventOccurred( UnityShared.Analytics.AnalyticEvent i_eventData )
	{
		bool retVal = false;

		// Null events are ignored, and each matching event calls IncrementStepProgress; nothing
		// here stops calls after the first.
		if( i_eventData != null && i_eventData.GetIDHash() == m_iEventIDHash)
		{
			IncrementStepProgress();

			retVal = true;
		}

		return retVal;
	}

	public override GenericAchievement CreateDeepCopyClone()
	{
		GenericAchievement retVal = new UnlockAchievement(this);

		return retVal;
	}
}
