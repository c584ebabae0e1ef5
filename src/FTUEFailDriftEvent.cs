/*
 * Analytics event "FTUE Fail Drift" that carries two counts passed in at construction, the seconds
 * done and the number of drift retries. It reports them under fixed keys.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityShared.Analytics;

public class FTUEFailDriftEvent : AnalyticEvent
{
	private int		m_iSecondsIn = 0;
	private int		m_iDriftRetries = 0;
	
	public FTUEFailDriftEvent(int iSecondsIn, int iDriftsRestarted)
	{
		m_iSecondsIn = iSecondsIn;
		// The parameter iDriftsRestarted is the value reported as "Drift Retries".
		m_iDriftRetries = iDriftsRestarted;
		
		m_eventName  = "FTUE Fail Drift";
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
		
		o_toFill.Add("Seconds Done", m_iSecondsIn );
		o_toFill.Add("Drift Retries", m_iDriftRetries );
	}
	
	public override void PushDataToDict_Minimal(Dictionary<string, object> o_toFill) 
	{
		PushDataToDict(o_toFill);
		
		// Lists exactly the two keys added in PushDataToDict.
		HashSet<string> keysToKeep = new HashSet<string>() {
			"Seconds Done",
			"Drift Retries",
		};
		
		RemoveUnwantedEntries(o_toFill, keysToKeep);
	}
}
