/*
 * Hidden achievement, registered under the name "DonutsCollected", that reads each "Game End"
 * event. It adds one step when that game collected at least 5 donuts.
 */
using UnityEngine;
using System;
using UnityShared.AchievementsSystem.Achievements;
using UnityShared.Utils;

[System.Serializable]
public class Donutdash : GenericAchievement
{
    [System.NonSerialized]
    protected ulong m_iEventIDHash = 0;

    public Donutdash()
    :       base(TG_AchievementTypeIDs.Donutdash, "DonutsCollected", 
				AchievementVisibilityTypeID.Hidden,
			"DonutsCollected", 
				"DonutsCollected", 
				"DonutsCollected", 
				1)
    {
        m_iEventIDHash = HashUtils.Hash("Game End");
    }


    public Donutdash(Donutdash i_toCopy)
    :       base(i_toCopy)
    {
        // Set again here instead of copied from i_toCopy.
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

            // 4 donuts give nothing; 5 or more give exactly one step for that game, however many
            // were collected.
            if (gameData.m_iDonutsCollected >= 5)
            {
                IncrementStepProgress();

                retVal = true;
            }
        }

        return retVal;
    }

    public override GenericAchievement CreateDeepCopyClone()
    {
        GenericAchievement retVal = new Donutdash(this);

        return retVal;
    }
}
