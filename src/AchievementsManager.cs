/*
 * Wires the shared achievement framework to this game. It names the six achievement type IDs the
 * game offers and builds a new achievement object for each ID. It stores the whole achievement
 * collection as a serialised string in SaveData. Saving runs on a timer set up in Init, with an
 * extra save forced each time a GameEndEvent is built. The available set, the stub factory
 * branches and TG_AchievementTypeIDs all have to name the same types.
 */
using UnityEngine;
using UnityShared.AchievementsSystem;
using System.Collections.Generic;
using UnityShared.AchievementsSystem.Achievements;
using UnityShared.Analytics;
using UnityShared.Patterns;
using UnityShared.IO;

public class AchievementsManager : AbsAchievementsManager
{
    public AchievementsManager()
    :   base()
    {
        // Gives the base class the game's ID table, whose DoesCodeSupportAchievement and
        // GetAllAchievementTypes describe the same six types listed below.
        m_gameSpecificAchievementTypes = new TG_AchievementTypeIDs();
    }

    public override void Init()
    {
        // The base initialisation runs first, so the save settings below are applied on top of
        // whatever it sets up.
        base.Init();

        //you have two possible choices for saving behaviour - leave as the default (save when triggerAchievementEvent is called) or control it yourself
        SetSaveTimerTickDelay(120.0f);
        // After this call, progress between timer ticks is written only by the timer or by the
        // forced save in AnalyticEventWasBuilt.
        SetSavingOnlyUsingSaveTimer();

    }


    #region my game impl

    /// <summary>
    /// A new set is built on every call; each ID here needs a matching branch in
    /// CreateAchievementStub, or that type gets the null that method returns for unknown IDs.
    /// </summary>
    protected override HashSet<AchievementTypeID> GetAvailableGameAchievementTypes()
    {
        return 
			new HashSet<AchievementTypeID>() 
			{
                TG_AchievementTypeIDs.Unlock1, TG_AchievementTypeIDs.CarCollector, TG_AchievementTypeIDs.Carconnoisseur, TG_AchievementTypeIDs.Donutdash, TG_AchievementTypeIDs.Caravancombo, TG_AchievementTypeIDs.Caravancarnage
            };
    }

    /// <summary>
    /// Checks the six known IDs in turn and returns a new default-constructed achievement for the
    /// first match.
    /// </summary>
    protected override GenericAchievement CreateAchievementStub(AchievementTypeID i_achievementType)
    {
        GenericAchievement achievementToReturn = null;

        if (i_achievementType == TG_AchievementTypeIDs.Unlock1)
        {
            achievementToReturn = new UnlockAchievement();
        }
        else if (i_achievementType == TG_AchievementTypeIDs.CarCollector)
        {
            achievementToReturn = new CarCollector();
        }
        else if (i_achievementType == TG_AchievementTypeIDs.Carconnoisseur)
        {
            achievementToReturn = new Carconnoisseur();
        }
        else if (i_achievementType == TG_AchievementTypeIDs.Donutdash)
        {
            achievementToReturn = new Donutdash();
        }
        else if (i_achievementType == TG_AchievementTypeIDs.Caravancombo)
        {
            achievementToReturn = new Caravancombo();
        }
        else if (i_achievementType == TG_AchievementTypeIDs.Caravancarnage)
        {
            achievementToReturn = new Caravancarnage();
        }
        else
        {
            // An unknown ID is only logged, so the method returns null instead of throwing.
            Debug.Log("You need to add an entry in the CreateAchievementStub function for the new achievement type");
        }

        return achievementToReturn;
    }

    protected override AchievementCollection GetAchievementsCollectionFromSaveFile()
    {
        AchievementCollection collectionToReturn = null;

        // The collection lives under one string key; when nothing was saved under it, the
        // empty-string default is what reaches the deserialiser.
        string ser = SaveData.Instance.GetString(ESaveDataKeyString.AchievementsSerialised, string.Empty);
        bool deserializeSuccess;
        // The success flag, not the returned object, decides which branch is taken below.
        collectionToReturn = MyGameFileSystem.Get().DeserialiseFromBinString<AchievementCollection>(ser, out deserializeSuccess);

        if (deserializeSuccess)
        {
            return collectionToReturn;
        }
        else
        {
            // On failure nothing partial is returned; the error is logged and null comes back.
            Debug.LogError("Error deserialising achievements info");
            return null;
        }
    }

    protected override void SetAchievementCollectionInSaveFileAndSave(AchievementCollection i_localAchievementsCol)
    {
        // Uses the same file-system helper and SaveData key as
        // GetAchievementsCollectionFromSaveFile, so a collection written here can be read back
        // there.
        string serialised = MyGameFileSystem.Get().SerialiseToBinString(i_localAchievementsCol);
        SaveData.Instance.SetString(ESaveDataKeyString.AchievementsSerialised, serialised);
    }


    public override void AnalyticEventWasBuilt(AnalyticEvent i_eventData)
    {
        // The base handling of the built event runs before the forced save below.
        base.AnalyticEventWasBuilt(i_eventData);

        //all achievement progress info is pushed in to the game end event that is fired at the end of a game
        if( i_eventData is GameEndEvent )
        {
            // Saves at once instead of waiting for the next tick of the timer configured in Init.
            ForceSaveLatest();
        }

    }


    #endregion
}
