/*
 * Forwards LoadData and PushDataToDict to the wrapped GameAgnosticMeasureSet under its own set ID,
 * so its only entry is the app version under "v".
 */
using System;
using System.Collections.Generic;

namespace UnityShared.Analytics.MeasureSets.CustomMS
{
	/// <summary>
	/// Test measure set: writes the wrapped game-agnostic set's data.
	/// </summary>
	[Serializable]
	public class TestDummyGAMeasureSet : MeasureSet
	{
		private GameAgnosticMeasureSet m_gameAgnosticMS;

		public TestDummyGAMeasureSet(GameAgnosticMeasureSet i_gameAgnosticMS) :
			base("TestDummyGA_MeasureSet")
		{
			m_gameAgnosticMS = i_gameAgnosticMS;
		}

		public override void LoadData()
		{
			m_gameAgnosticMS.LoadData();
		}

		public override void PushDataToDict(Dictionary<string, object> o_toFill)
		{
			// Dictionary.Add throws when "v" is already present, so this set and the wrapped one
			// cannot fill the same dictionary.
			m_gameAgnosticMS.PushDataToDict(o_toFill);
		}
	}
}
