namespace UnityShared.AchievementsSystem
{
    /// <summary>
    /// The achievement types one game's code knows.
    /// </summary>
    public interface IMyGameSpecificAchievementTypes
    {
        bool DoesCodeSupportAchievement(AchievementTypeID i_achievementTypeID);
        AchievementTypeID[] GetAllAchievementTypes();
    }
}
