using System.Collections.Generic;
using UnityShared.AchievementsSystem.Achievements;
using UnityShared.Analytics;
using UnityShared.Utils;

namespace UnityShared.AchievementsSystem
{
    /// <summary>
    /// Keeps the game's achievements, hands them every built analytic event and saves their
    /// progress through the game's save file. Not a component: its owner calls Init once and
    /// UpdateSaveTimer every frame.
    /// </summary>
    public abstract class AbsAchievementsManager : IAnalyticEventBuildListener
    {
        private const float SAVE_TIMER_DEFAULT_TICK_DELAY = 60.0f;

        protected IMyGameSpecificAchievementTypes m_gameSpecificAchievementTypes;

        private AchievementCollection m_achievements;
        private GenericTimer m_tSaveTimer;
        private bool m_bSavingOnlyUsingSaveTimer;
        private bool m_bHasUnsavedProgress;

        public AbsAchievementsManager()
        {
            m_achievements = new AchievementCollection();
            m_tSaveTimer = new GenericTimer();
            m_tSaveTimer.SetDurationBetweenTicks(SAVE_TIMER_DEFAULT_TICK_DELAY);
            m_bSavingOnlyUsingSaveTimer = false;
            m_bHasUnsavedProgress = false;
        }

        /// <summary>
        /// Loads the saved achievements the code still supports, adds a stub for each available type
        /// not saved yet, and starts listening to analytic events.
        /// </summary>
        public virtual void Init()
        {
            m_achievements = new AchievementCollection();

            AchievementCollection savedCollection = GetAchievementsCollectionFromSaveFile();
            if (savedCollection != null)
            {
                foreach (GenericAchievement savedAchievement in savedCollection.GetAllAchievements())
                {
                    if (savedAchievement != null && m_gameSpecificAchievementTypes.DoesCodeSupportAchievement(savedAchievement.GetAchievementTypeID()))
                    {
                        // the event hash is not serialised; the clone's constructor sets it
                        m_achievements.SetAchievement(savedAchievement.CreateDeepCopyClone());
                    }
                }
            }

            foreach (AchievementTypeID achievementType in GetAvailableGameAchievementTypes())
            {
                if (m_achievements.GetAchievement(achievementType) == null)
                {
                    GenericAchievement stub = CreateAchievementStub(achievementType);
                    if (stub != null)
                    {
                        m_achievements.SetAchievement(stub);
                    }
                }
            }

            AnalyticsManager.Get().Register_AnalyticEventBuildListener("AchievementsManager", this);
        }

        public void SetSaveTimerTickDelay(float i_tickDelaySec)
        {
            m_tSaveTimer.SetDurationBetweenTicks(i_tickDelaySec);
        }

        /// <summary>
        /// From now on progress is saved only on a save timer tick or by ForceSaveLatest.
        /// </summary>
        public void SetSavingOnlyUsingSaveTimer()
        {
            m_bSavingOnlyUsingSaveTimer = true;
            m_tSaveTimer.SwitchTimerOn();
        }

        /// <summary>
        /// Call once per frame; a tick saves progress not saved yet.
        /// </summary>
        public void UpdateSaveTimer(float i_deltaTime)
        {
            m_tSaveTimer.Process(i_deltaTime);
            if (m_tSaveTimer.IsTriggered() && m_bHasUnsavedProgress)
            {
                ForceSaveLatest();
            }
        }

        public void ForceSaveLatest()
        {
            SetAchievementCollectionInSaveFileAndSave(m_achievements);
            m_bHasUnsavedProgress = false;
        }

        #region IAnalyticEventBuildListener
        /// <summary>
        /// Completed achievements no longer hear events.
        /// </summary>
        public virtual void AnalyticEventWasBuilt(AnalyticEvent i_eventData)
        {
            bool anyProgress = false;
            foreach (GenericAchievement achievement in m_achievements.GetAllAchievements())
            {
                if (!achievement.IsCompleted() && achievement.AnalyticEventOccurred(i_eventData))
                {
                    anyProgress = true;
                }
            }

            if (anyProgress)
            {
                m_bHasUnsavedProgress = true;
                if (!m_bSavingOnlyUsingSaveTimer)
                {
                    ForceSaveLatest();
                }
            }
        }
        #endregion

        protected abstract HashSet<AchievementTypeID> GetAvailableGameAchievementTypes();
        protected abstract GenericAchievement CreateAchievementStub(AchievementTypeID i_achievementType);
        protected abstract AchievementCollection GetAchievementsCollectionFromSaveFile();
        protected abstract void SetAchievementCollectionInSaveFileAndSave(AchievementCollection i_localAchievementsCol);
    }
}
