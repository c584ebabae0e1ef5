using System;
using UnityShared.Analytics;

namespace UnityShared.AchievementsSystem.Achievements
{
    /// <summary>
    /// One achievement: a number of steps, each added by the analytic events the subclass listens
    /// to. Reaching the last step completes it.
    /// </summary>
    [Serializable]
    public abstract class GenericAchievement
    {
        private AchievementTypeID m_achievementTypeID;
        private string m_sPlatformAchievementID;                // the achievement's ID on the social platform
        private AchievementVisibilityTypeID m_eVisibility;
        private string m_sName;
        private string m_sDescription;
        private string m_sAchievedDescription;
        private int m_iNumSteps;
        private int m_iStepProgress;

        public GenericAchievement(AchievementTypeID i_achievementTypeID, string i_sPlatformAchievementID,
                                  AchievementVisibilityTypeID i_eVisibility, string i_sName, string i_sDescription,
                                  string i_sAchievedDescription, int i_iNumSteps)
        {
            m_achievementTypeID = i_achievementTypeID;
            m_sPlatformAchievementID = i_sPlatformAchievementID;
            m_eVisibility = i_eVisibility;
            m_sName = i_sName;
            m_sDescription = i_sDescription;
            m_sAchievedDescription = i_sAchievedDescription;
            m_iNumSteps = i_iNumSteps;
            m_iStepProgress = 0;
        }

        /// <summary>
        /// Copies the saved state; the subclass's constructor sets what is not serialised.
        /// </summary>
        public GenericAchievement(GenericAchievement i_toCopy)
        {
            m_achievementTypeID = i_toCopy.m_achievementTypeID;
            m_sPlatformAchievementID = i_toCopy.m_sPlatformAchievementID;
            m_eVisibility = i_toCopy.m_eVisibility;
            m_sName = i_toCopy.m_sName;
            m_sDescription = i_toCopy.m_sDescription;
            m_sAchievedDescription = i_toCopy.m_sAchievedDescription;
            m_iNumSteps = i_toCopy.m_iNumSteps;
            m_iStepProgress = i_toCopy.m_iStepProgress;
        }

        public AchievementTypeID GetAchievementTypeID()
        {
            return m_achievementTypeID;
        }

        public int GetStepProgress()
        {
            return m_iStepProgress;
        }

        public bool IsCompleted()
        {
            return m_iStepProgress >= m_iNumSteps;
        }

        /// <summary>
        /// Adds one step; a completed achievement stays at its last step.
        /// </summary>
        protected void IncrementStepProgress()
        {
            if (m_iStepProgress < m_iNumSteps)
            {
                ++m_iStepProgress;
            }
        }

        /// <summary>
        /// True when the event added progress.
        /// </summary>
        public abstract bool AnalyticEventOccurred(AnalyticEvent i_eventData);

        public abstract GenericAchievement CreateDeepCopyClone();
    }
}
