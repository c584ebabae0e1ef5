using System;
using System.Collections.Generic;

namespace UnityShared.Analytics
{
	/// <summary>
	/// Measures every game shares: the install's ID, made once and kept in the measure set store.
	/// </summary>
	[Serializable]
	public class UniversalMeasureSet : MeasureSet
	{
		public const string MeasureId_INSTALL_ID = "i";

		private string m_installId;

		public UniversalMeasureSet() :
			base("Universal_MeasureSet")
		{
			m_installId = Guid.NewGuid().ToString("N");
		}

		public override void LoadData()
		{
		}

		public override void PushDataToDict(Dictionary<string, object> o_toFill)
		{
			o_toFill.Add(MeasureId_INSTALL_ID, m_installId);
		}
	}
}
