/*
 * Analytics event "FTUE Fail Caravan Smash" that carries the caravans smashed and the smash retry
 * count, both passed in at construction. It reports them under fixed keys.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityShared.Analytics;

public class FTUEFailSmashEvent : AnalyticEvent
{
	private int		m_iCaravansSmashed = 0;
	private int		m_iSmashRetries = 0;
	
	public FTUEFailSmashEvent(int iCaravansSmashed, int iSmashRestarted)
	{
		m_iCaravansSmashed = iCaravansSmashed;
		// iSmashRestarted is the value reported as "Smash Retries".
		m_iSmashRetries = iSmashRestarted;
		
		m_eventName  = "FTUE Fail Caravan Smash";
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
		
		o_toFill.Add("Caravans Smashed", m_iCaravansSmashed );
		o_toFill.Add("Smash Retries", m_iSmashRetries );
	}
	
	public override void PushDataToDict_Minimal(Dictionary<string, object> o_toFill) 
	{
		PushDataToDict(o_toFill);
		
		// Only the two smash keys are named for keeping.
		HashSet<string> keysToKeep = new HashSet<string>() {
			"Caravans Smashed",
			"Smash Retries",
		};
		
		RemoveUnwantedEntries(o_toFill, keysToKeep);
	}
}
