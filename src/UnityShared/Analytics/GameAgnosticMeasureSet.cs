using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnityShared.Analytics
{
	/// <summary>
	/// Measures that do not depend on the game: the running app version.
	/// </summary>
	[Serializable]
	public class GameAgnosticMeasureSet : MeasureSet
	{
		public const string MeasureId_APP_VERSION = "v";

		private string m_appVersion;

		public GameAgnosticMeasureSet() :
			base("GameAgnostic_MeasureSet")
		{
			m_appVersion = null;
		}

		public override void LoadData()
		{
			m_appVersion = Application.version;
		}

		public override void PushDataToDict(Dictionary<string, object> o_toFill)
		{
			o_toFill.Add(MeasureId_APP_VERSION, m_appVersion);
		}
	}
}
