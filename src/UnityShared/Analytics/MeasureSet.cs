using System;
using System.Collections.Generic;

namespace UnityShared.Analytics
{
	/// <summary>
	/// A named group of measures that an event writes into its data dictionary.
	/// </summary>
	[Serializable]
	public abstract class MeasureSet
	{
		private string m_measureSetId;
		protected bool m_loadedDataFromFile;		// the data came from a saved file, not from this session

		public MeasureSet(string i_measureSetId)
		{
			m_measureSetId = i_measureSetId;
			m_loadedDataFromFile = false;
		}

		/// <summary>
		/// Refreshes the measures just before they are written.
		/// </summary>
		public abstract void LoadData();

		public abstract void PushDataToDict(Dictionary<string, object> o_toFill);

		public void MarkAsLoadedDataFromFile()
		{
			m_loadedDataFromFile = true;
		}
	}
}
