using System;
using System.Collections.Generic;
using UnityShared.AchievementsSystem.Achievements;

namespace UnityShared.AchievementsSystem
{
    /// <summary>
    /// The achievements by type; saved whole through BinaryFormatter.
    /// </summary>
    [Serializable]
    public class AchievementCollection
    {
        private Dictionary<AchievementTypeID, GenericAchievement> m_achievements;

        public AchievementCollection()
        {
            m_achievements = new Dictionary<AchievementTypeID, GenericAchievement>();
        }

        /// <summary>
        /// Null when the collection holds no achievement of that type.
        /// </summary>
        public GenericAchievement GetAchievement(AchievementTypeID i_achievementTypeID)
        {
            GenericAchievement retVal = null;
            m_achievements.TryGetValue(i_achievementTypeID, out retVal);
            return retVal;
        }

        /// <summary>
        /// Replaces any achievement of the same type.
        /// </summary>
        public void SetAchievement(GenericAchievement i_achievement)
        {
            m_achievements[i_achievement.GetAchievementTypeID()] = i_achievement;
        }

        public ICollection<GenericAchievement> GetAllAchievements()
        {
            return m_achievements.Values;
        }
    }
}
