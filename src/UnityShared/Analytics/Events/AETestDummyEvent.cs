/*
 * A test event that records a trigger on the event metadata and includes that metadata with two
 * dummy measure sets. The dummy sets wrap the store's universal and game-agnostic sets. It also
 * adds two fixed string parameters, and its minimal form keeps only those and the "d" and "i"
 * keys.
 */
using UnityEngine;
using UnityShared.Analytics;
using UnityShared.Analytics.MeasureSets.CustomMS;
using System.Collections.Generic;

namespace UnityShared.Analytics.Events
{
public class AETestDummyEvent : AnalyticEvent
{
	public AETestDummyEvent()
	{
		m_eventName = "TestDummyEvent";
	}

	override public void BuildEvent()
	{
		base.BuildEvent();

		AnalyticsManager analyticsMan = AnalyticsManager.Get();


		AnalyticEventMetadata metaDataMS = analyticsMan.m_analyticsData.GetAnalyticEventMetadata();
		metaDataMS.RecordTriggered();
		IncludeMeasureSet("TestDummy_MetaDataMS", metaDataMS);

		// GetMeasureSetStore returns null when Init found no backend services, so building fails
		// in that case.
		MeasureSet dummyUniMS = new TestDummyUniMeasureSet(analyticsMan.GetMeasureSetStore().GetUniversalMS());
		MeasureSet dummyGAMS  = new TestDummyGAMeasureSet(analyticsMan.GetMeasureSetStore().GetGameAgnosticMS());

		IncludeMeasureSet("TestDummy_UniMS", dummyUniMS);
		IncludeMeasureSet("TestDummy_GameAgnosticMS", dummyGAMS);

		m_built = true;
	}

	override public void PushDataToDict(Dictionary<string, object> o_toFill)
	{
		base.PushDataToDict(o_toFill);

		// Dictionary.Add throws if a measure set already wrote a key with the same name.
		o_toFill.Add("DummyParam1", "Value1");
		o_toFill.Add("DummyParam2", "Value2");
	}

	override public void PushDataToDict_Minimal(Dictionary<string, object> o_toFill)
	{
		PushDataToDict(o_toFill);

		HashSet<string> keysToKeep = new HashSet<string>{"d", "i",
														 "DummyParam1", "DummyParam2" };

		RemoveUnwantedEntries(o_toFill, keysToKeep);
	}
}

}
