/*
 * Table of the game's six achievement type IDs, each made by hashing its name string.
 * DoesCodeSupportAchievement tests membership and GetAllAchievementTypes lists them. Both methods,
 * the static fields, and AchievementsManager's available set and stub factory all have to name the
 * same six IDs.
 */
using UnityEngine;
using UnityShared.AchievementsSystem;
using UnityShared.Utils;

public class TG_AchievementTypeIDs : IMyGameSpecificAchievementTypes
{
    /// <summary>
    /// Each ID is built from the hash of its string, so renaming a string changes the ID value.
    /// </summary>
    public static AchievementTypeID Unlock1 = new AchievementTypeID(HashUtils.Hash("Unlock1"));
    public static AchievementTypeID CarCollector = new AchievementTypeID(HashUtils.Hash("CarCollector"));
    public static AchievementTypeID Carconnoisseur = new AchievementTypeID(HashUtils.Hash("Carconnoisseur"));
    public static AchievementTypeID Donutdash = new AchievementTypeID(HashUtils.Hash("Donutdash"));
    public static AchievementTypeID Caravancombo = new AchievementTypeID(HashUtils.Hash("Caravancombo"));
    public static AchievementTypeID Caravancarnage = new AchievementTypeID(HashUtils.Hash("Caravancarnage"));

    public bool DoesCodeSupportAchievement(AchievementTypeID i_achievementTypeID)
    {
        // Compares against each static field with ==; any ID outside the six gives false.
        return    i_achievementTypeID == Unlock1
			   || i_achievementTypeID == CarCollector
               || i_achievementTypeID == Carconnoisseur
               || i_achievementTypeID == Donutdash
               || i_achievementTypeID == Caravancombo
               || i_achievementTypeID == Caravancarnage;
    }

    public AchievementTypeID[] GetAllAchievementTypes()
    {
        // A new array is built on each call, in field declaration order, so a caller changing it
        // does not affect this table.
        return
            new AchievementTypeID[]
            {
                Unlock1, CarCollector, Carconnoisseur, Donutdash, Caravancombo, Caravancarnage
            };
    }
}
