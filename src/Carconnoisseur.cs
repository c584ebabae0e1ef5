/*
 * Hidden achievement with the same trigger as CarCollector: each event with the hash of
 * "CarUnlocked" advances it one step. Only the values passed to the base constructor differ.
 */
using UnityEngine;
using System;
using UnityShared.AchievementsSystem.Achievements;
using UnityShared.Utils;

[System.Serializable]
public class Carconnoisseur : GenericAchievement
{
	[System.NonSerialized]
	protected ulong				m_iEventIDHash = 0;

	public Carconnoisseur()
	:       base(TG_AchievementTypeIDs.Carconnoisseur, "Carconnoisseur", 
				AchievementVisibilityTypeID.Hidden,
			"Carconnoisseur", 
				"Carconnoisseur", 
				"Carconnoisseur", 
				20)
	{
		// Set here and again in the copy constructor because the field is excluded from
		// serialisation.
		m_iEventIDHash = HashUtils.Hash("CarUnlocked");
	}


	public Carconnoisseur(Carconnoisseur i_toCopy)
	:       base(i_toCopy)
	{
		m_iEventIDHash = HashUtils.Hash("CarUnlocked");
	}

	public override bool AnalyticEventOccurred(UnityShared.Analytics.AnalyticEvent i_eventData)
	{
		bool retVal = false;

		if (i_eventData != null && i_eventData.GetIDHash() == m_iEventIDHash)
		{
			IncrementStepProgress();

			retVal = true;
		}

		return retVal;
	}

	public override GenericAchievement CreateDeepCopyClone()
	{
		GenericAchievement retVal = new Carconnoisseur(this);

		return retVal;
	}
}
