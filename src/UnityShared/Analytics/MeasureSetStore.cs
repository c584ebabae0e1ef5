/*
 * A serializable holder for the universal and game-agnostic measure sets that AnalyticsManager
 * saves and loads with BinaryFormatter. Both fields start out null, so MakeSureInternalsInit must
 * run before the getters return usable sets.
 */
using System;

namespace UnityShared.Analytics
{
	[Serializable()]
	public class MeasureSetStore
	{
		private UniversalMeasureSet m_universalMS;
		private GameAgnosticMeasureSet m_gameAgnosticMS;

		public MeasureSetStore()
		{
			m_universalMS = null;
			m_gameAgnosticMS = null;
			// no sense in creating instances right away
			// they are created on demand by MakeSureInternalsInit
		}

		public UniversalMeasureSet GetUniversalMS()
		{
			return m_universalMS;
		}

		public GameAgnosticMeasureSet GetGameAgnosticMS()
		{
			return m_gameAgnosticMS;
		}

		public void MakeSureInternalsInit()
		{
			if (m_universalMS == null)
			{
				m_universalMS = new UniversalMeasureSet();
			}

			if (m_gameAgnosticMS == null)
			{
				m_gameAgnosticMS = new GameAgnosticMeasureSet();
			}
		}

		/// <summary>
		/// Marks each set that exists and skips any that are null.
		/// </summary>
		public void MarkAllMeasureSetsAsLoadedFromFile()
		{
			if (m_universalMS != null)
			{
				m_universalMS.MarkAsLoadedDataFromFile();
			}
			if (m_gameAgnosticMS != null)
			{
				m_gameAgnosticMS.MarkAsLoadedDataFromFile();
			}
		}
	}
}
