using UnityEngine;
using System.Collections.Generic;
using UnityShared.Analytics;

public class GameEndEvent : AnalyticEvent
{
	public int		m_iDonutsCollected = 0;
	public int		m_iCaravansSmashed = 0;

	public GameEndEvent()
	{
		// Caravancarnage, Caravancombo and Donutdash match on the hash of this name.
		m_eventName  = "Game End";
	}

	/// <summary>
	/// The run's soft currency and its score (caravans smashed).
	/// </summary>
	public void SetEndGameData(int iDonutsCollected, int iCaravansSmashed)
	{
		m_iDonutsCollected = iDonutsCollected;
		m_iCaravansSmashed = iCaravansSmashed;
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

		o_toFill.Add("Donuts Collected", m_iDonutsCollected );
		o_toFill.Add("Caravans Smashed", m_iCaravansSmashed );
	}

	public override void PushDataToDict_Minimal(Dictionary<string, object> o_toFill) 
	{
		PushDataToDict(o_toFill);

		HashSet<string> keysToKeep = new HashSet<string>() {
			"Donuts Collected",
			"Caravans Smashed",
		};

		RemoveUnwantedEntries(o_toFill, keysToKeep);
	}
}
