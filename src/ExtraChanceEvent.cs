/*
 * Analytics event named "Extra Chance" with no data of its own. It records the trigger in the
 * metadata when built, and its dictionary holds only what the base class adds.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityShared.Analytics;

public class ExtraChanceEvent : AnalyticEvent
{
	public ExtraChanceEvent()
	{
		m_eventName  = "Extra Chance";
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
	}

	public override void PushDataToDict_Minimal(Dictionary<string, object> o_toFill) 
	{
		PushDataToDict(o_toFill);
		
		// The keep set is empty, so no key is named to survive the minimal trim.
		HashSet<string> keysToKeep = new HashSet<string>() {
		};
		
		RemoveUnwantedEntries(o_toFill, keysToKeep);
	}
}
