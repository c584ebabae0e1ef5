/*
 * Keeps the player's ints, strings, bools, floats and mission counters in five arrays, each slot
 * reached by casting a key enum value to int. The constructor loads the whole Data object from the
 * binary file or builds defaults. Getters read a slot; every setter writes its slot and then
 * rewrites the entire file, so two sets in a row mean two file writes.
 */
using System;
using UnityEngine;
using UnityShared.IO;
using UnityShared.Patterns;

/// <summary>
/// Slots follow declaration order, so reordering or inserting members changes which saved value
/// each key reads from an existing file.
/// </summary>
public enum ESaveDataKeyInt
{
	BestScore,
	CurrentCar,
	CurrentGatchaIndex,
	Coins,
	Mission
}

public enum ESaveDataKeyString
{
	AchievementsSerialised
}

public enum ESaveDataKeyBool
{
	FTUEset,
	OwnsDoubler,
	Vibrates
}

public enum ESaveDataKeyFloat
{
	BestScore_Distance
}

public enum ESaveDataKeyMission
{
	DonutsHit,
	TotalDonutsHit,
	TotalGrannysHit,
	RobbersHit,
	TotalRobbersHit,
	CaravansHit
}

/// <summary>
/// The player's saved values, one file under Application.persistentDataPath, read on first use.
/// Every Set writes the file.
/// </summary>
public class SaveData : Singleton<SaveData>
{
	// Each array is indexed by its key enum.
	[Serializable]
	private class Data
	{
		/// <summary>
		/// Lengths equal the enum member counts, for example five int slots, so every key has a
		/// slot in a freshly built Data.
		/// </summary>
		public int[]		m_iInts = new int[ Enum.GetValues( typeof( ESaveDataKeyInt ) ).Length ];
		public string[]		m_sStrings = new string[ Enum.GetValues( typeof( ESaveDataKeyString ) ).Length ];
		public bool[]		m_bBools = new bool[ Enum.GetValues( typeof( ESaveDataKeyBool ) ).Length ];
		public float[]		m_fFloats = new float[ Enum.GetValues( typeof( ESaveDataKeyFloat ) ).Length ];
		public int[]		m_iMissions = new int[ Enum.GetValues( typeof( ESaveDataKeyMission ) ).Length ];

		public Data()
		{
			// Vibration is on until the player turns it off.
			m_bBools[ (int)ESaveDataKeyBool.Vibrates ] = true;
		}
	}

	private string		m_sPath;
	private Data		m_tData;

	public SaveData()
	{
		m_sPath = Application.persistentDataPath + "/SaveData.ser";

		bool wasFilePresent;
		m_tData = MyGameFileSystem.Get().DeserialiseFromBinFile< Data >( m_sPath, out wasFilePresent );

		// No file yet (or an unreadable one): the defaults.
		if( m_tData == null )
		{
			m_tData = new Data();
		}
	}

	private void Save()
	{
		MyGameFileSystem.Get().SerialiseToBinFile( m_sPath, m_tData );
	}

	/// <summary>
	/// There is no bounds check: an int cast to a key outside the enum's range throws
	/// IndexOutOfRangeException.
	/// </summary>
	public int GetInt( ESaveDataKeyInt i_eKey )
	{
		return m_tData.m_iInts[ (int)i_eKey ];
	}

	public void SetInt( ESaveDataKeyInt i_eKey, int i_iValue )
	{
		m_tData.m_iInts[ (int)i_eKey ] = i_iValue;
		Save();
	}

	public string GetString( ESaveDataKeyString i_eKey, string i_sDefault )
	{
		// An unset string slot is null, so the caller's default comes back until SetString stores
		// a value; storing null brings the default back.
		return m_tData.m_sStrings[ (int)i_eKey ] ?? i_sDefault;
	}

	public void SetString( ESaveDataKeyString i_eKey, string i_sValue )
	{
		m_tData.m_sStrings[ (int)i_eKey ] = i_sValue;
		Save();
	}

	public bool GetBool( ESaveDataKeyBool i_eKey )
	{
		return m_tData.m_bBools[ (int)i_eKey ];
	}

	public void SetBool( ESaveDataKeyBool i_eKey, bool i_bValue )
	{
		m_tData.m_bBools[ (int)i_eKey ] = i_bValue;
		Save();
	}

	public float GetFloat( ESaveDataKeyFloat i_eKey )
	{
		return m_tData.m_fFloats[ (int)i_eKey ];
	}

	public void SetFloat( ESaveDataKeyFloat i_eKey, float i_fValue )
	{
		m_tData.m_fFloats[ (int)i_eKey ] = i_fValue;
		Save();
	}

	public int GetMission( ESaveDataKeyMission i_eKey )
	{
		return m_tData.m_iMissions[ (int)i_eKey ];
	}

	public void SetMission( ESaveDataKeyMission i_eKey, int i_iValue )
	{
		m_tData.m_iMissions[ (int)i_eKey ] = i_iValue;
		Save();
	}
}
