/*
 * Builds the "App Opened" analytics event. The constructor turns total game time and session count
 * into coarse bucket labels once. BuildEvent records the trigger in the shared analytics metadata
 * and marks the event built. PushDataToDict adds those labels plus values read live from the
 * analytics data and SaveData. PushDataToDict_Minimal fills the full dictionary first, then trims
 * it to a fixed key list.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityShared.Analytics;

public class AppOpenEvent : AnalyticEvent
{
	/// <summary>
	/// Set once in the constructor, so it reflects the total game time at construction, not when
	/// the dictionary is filled.
	/// </summary>
	private string m_sTotalGameTimeString;
	private string m_sTotalSessionCountString;


	public AppOpenEvent()
	{
		m_eventName = "App Opened";

		// use ranges instead of specific values for some stats to avoid blowing up analytics
		int totalGameTime = AnalyticsManager.Get().m_analyticsData.totalGameTime;

		// Bounds are tested from smallest upward with strict less-than; a total of 450 fails < 60
		// and < 300 and lands in "5-10 mins", and exactly 300 lands there too.
		if( totalGameTime < 60){
			m_sTotalGameTimeString = "less then 1 min";
		}
		else if( totalGameTime < 300 ){
			m_sTotalGameTimeString = "1-5 mins";
		}
		else if( totalGameTime < 600 ){
			m_sTotalGameTimeString = "5-10 mins";
		}
		else if( totalGameTime < 1800 ){
			m_sTotalGameTimeString = "10-30 mins";
		}
		else if( totalGameTime < 3600 ){
			m_sTotalGameTimeString = "30-60 mins";
		}
		else if( totalGameTime < 18000 ){
			m_sTotalGameTimeString = "1-5 hours";
		}
		else if( totalGameTime < 72000 ){
			m_sTotalGameTimeString = "5-20 hours";
		}
		else if( totalGameTime < 360000 ){
			m_sTotalGameTimeString = "20-100 hours";
		}
		else
		{
			// Any total of 360000 or more, the last bound, ends here.
			m_sTotalGameTimeString = "more then 100 hours";
		}


		int sessionCount = AnalyticsManager.Get().m_analyticsData.sessionCount;
		// Counts up to 5 are sent as the exact number, so 3 becomes "3"; above that the bounds are
		// inclusive, so 10 gives "6-10" and 37 gives "21-50".
		if( sessionCount <= 5 ){
			m_sTotalSessionCountString = sessionCount.ToString();
		}
		else if( sessionCount <= 10 ){
			m_sTotalSessionCountString = "6-10";
		}
		else if( sessionCount <= 20 ){
			m_sTotalSessionCountString = "11-20";
		}
		else if( sessionCount <= 50 ){
			m_sTotalSessionCountString = "21-50";
		}
		else if( sessionCount <= 100 ){
			m_sTotalSessionCountString = "51-100";
		}
		else if( sessionCount <= 200 ){
			m_sTotalSessionCountString = "101-200";
		}
		else if( sessionCount <= 500 ){
			m_sTotalSessionCountString = "201-500";
		}
		else if( sessionCount <= 1000 ){
			m_sTotalSessionCountString = "501-1000";
		}
		else{
			m_sTotalSessionCountString = "1000+";
		}
	}

	public override void BuildEvent()
	{
		//dont forget to call the base class
		base.BuildEvent();

		AnalyticsManager eventManager = AnalyticsManager.Get();

		AnalyticEventMetadata metaData = eventManager.m_analyticsData.GetAnalyticEventMetadata();
		// Recorded on the metadata object held by the analytics data, after the base build has
		// run.
		metaData.RecordTriggered();

		// Set last, once the base build and the metadata record are both done.
		m_built = true;
	}

	public override void PushDataToDict(Dictionary<string, object> o_toFill) 
	{
		base.PushDataToDict(o_toFill);

		AnalyticsManager analyticsManager = AnalyticsManager.Get();

		// Dictionary.Add throws on a key already present, so the base class must not add these
		// keys and the same dictionary cannot be filled twice.
		o_toFill.Add("Session Count", m_sTotalSessionCountString );
		// Unlike the two bucket labels, these values are read from the analytics data and SaveData
		// at the moment of the call.
		o_toFill.Add("Sessions Today", analyticsManager.m_analyticsData.sessionsToday );
		o_toFill.Add("Sessions Since Update", analyticsManager.m_analyticsData.sessionsSinceUpdate );
		o_toFill.Add("Total Game Time", m_sTotalGameTimeString );
		o_toFill.Add("SpendCount", analyticsManager.m_analyticsData.spentCount );
		o_toFill.Add("LifetimeSpent", analyticsManager.m_analyticsData.lifeTimeSpent );
		o_toFill.Add("Gatcha Index", SaveData.Instance.GetInt(ESaveDataKeyInt.CurrentGatchaIndex) );
		o_toFill.Add("Donuts", SaveData.Instance.GetInt(ESaveDataKeyInt.Coins) );
		o_toFill.Add("Mission", SaveData.Instance.GetInt(ESaveDataKeyInt.Mission) );
		// FTUEset is saved when the tutorial completes.
		o_toFill.Add("Ftue Complete", SaveData.Instance.GetBool(ESaveDataKeyBool.FTUEset) );
	}

	public override void PushDataToDict_Minimal(Dictionary<string, object> o_toFill) 
	{
		PushDataToDict(o_toFill);

		// Names exactly the ten keys added in PushDataToDict, so none of the base class's own
		// entries are listed for keeping.
		HashSet<string> keysToKeep = new HashSet<string>() {
			"Session Count", 
			"Sessions Today",
			"Sessions Since Update",
			"Total Game Time",
			"SpendCount",
			"LifetimeSpent",
			"Gatcha Index",
			"Donuts",
			"Mission",
			"Ftue Complete"
		};

		RemoveUnwantedEntries(o_toFill, keysToKeep);
	}
}
