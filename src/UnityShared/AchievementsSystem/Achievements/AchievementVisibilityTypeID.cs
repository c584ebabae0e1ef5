namespace UnityShared.AchievementsSystem.Achievements
{
    /// <summary>
    /// Whether the player sees an achievement before earning it.
    /// </summary>
    public enum AchievementVisibilityTypeID
    {
        Visible,
        Hidden
    }
}
