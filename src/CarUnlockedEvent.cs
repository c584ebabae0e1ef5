/*
 * Analytics event named "CarUnlocked" that carries the unlocked car's ID, its type and the number
 * of cars owned. Its name is the string the car achievements hash to recognise it.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityShared.Analytics;

public class CarUnlockedEvent : AnalyticEvent
{
	private int m_iOwnedcars;
	private string m_sID;
	private string m_sType;
	
	public CarUnlockedEvent(string sID, string sType, int iOwnedCars)
	{
		m_sID = sID;
		m_sType = sType;
		// The owned-car count is stored as passed; nothing here checks it against saved data.
		m_iOwnedcars = iOwnedCars;
		m_eventName = "CarUnlocked";
	}
	
	public override void BuildEvent()
	{
		//dont forget to call the base class
		base.BuildEvent();
		
		AnalyticsManager eventManager = AnalyticsManager.Get();
		
		AnalyticEventMetadata metaData = eventManager.m_analyticsData.GetAnalyticEventMetadata();
		metaData.RecordTriggered();
		
		m_built = true;
	}
	
	public override void PushDataToDict(Dictionary<string, object> o_toFill) 
	{
		base.PushDataToDict(o_toFill);
		
		o_toFill.Add("ID", m_sID );
		o_toFill.Add("Type", m_sType );
        o_toFill.Add("CarsOwned", m_iOwnedcars );
	}
	
	public override void PushDataToDict_Minimal(Dictionary<string, object> o_toFill) 
	{
		PushDataToDict(o_toFill);
		
		// Names exactly the three keys added in PushDataToDict.
		HashSet<string> keysToKeep = new HashSet<string>() {
			"ID",
			"Type",
            "CarsOwned",
		};
		
		RemoveUnwantedEntries(o_toFill, keysToKeep);
	}
}
