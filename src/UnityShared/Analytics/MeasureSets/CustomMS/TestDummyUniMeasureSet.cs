/*
 * Forwards LoadData and PushDataToDict to the wrapped UniversalMeasureSet under its own set ID, so
 * it writes that set's install ID under "i".
 */
using System;
using System.Collections.Generic;

namespace UnityShared.Analytics.MeasureSets.CustomMS
{
	/// <summary>
	/// Test measure set: writes the wrapped universal set's data.
	/// </summary>
	[Serializable]
	public class TestDummyUniMeasureSet : MeasureSet
	{
		private UniversalMeasureSet m_universalMS;

		public TestDummyUniMeasureSet(UniversalMeasureSet i_universalMS) :
			base("TestDummyUni_MeasureSet")
		{
			m_universalMS = i_universalMS;
		}

		public override void LoadData()
		{
			// The wrapped LoadData is empty, so the ID written is always the one made in the
			// wrapped set's constructor.
			m_universalMS.LoadData();
		}

		public override void PushDataToDict(Dictionary<string, object> o_toFill)
		{
			m_universalMS.PushDataToDict(o_toFill);
		}
	}
}
