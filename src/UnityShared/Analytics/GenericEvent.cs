using System.Collections.Generic;

namespace UnityShared.Analytics
{
	// this is a simple event where you dont need to define a list of measuresets
	// or you want to shove a bunch of random data fast in a way that wont cause lag-spikes
	// can be useful in combination with the event builders
	public class GenericEvent : AnalyticEvent
	{
		/// <summary>
		/// The name is set at construction, so the base hash in BuildEvent matches it.
		/// </summary>
		public GenericEvent(string i_sEventName)
		{
			m_eventName = i_sEventName;
		}

		/// <summary>
		/// Includes no measure sets. It only counts the trigger, so nothing is written unless sets
		/// are added with IncludeMeasureSet.
		/// </summary>
		override public void BuildEvent()
		{
			base.BuildEvent();

					// default stuff we need and probably always is recorded at least
			AnalyticsManager analyticsMan = AnalyticsManager.Get();
			AnalyticEventMetadata metaDataMS = analyticsMan.m_analyticsData.GetAnalyticEventMetadata();
			metaDataMS.RecordTriggered();

			m_built = true;
		}

		override public void PushDataToDict(Dictionary<string, object> o_toFill)
		{
			base.PushDataToDict(o_toFill);
		}

		/// <summary>
		/// The minimal form is always empty here.
		/// </summary>
		override public void PushDataToDict_Minimal(Dictionary<string, object> o_toFill)
		{
			PushDataToDict(o_toFill);

			HashSet<string> keysToKeep = new HashSet<string>{	};// by default ignore everything
					// since we dont know what to call them in the event, at least i dont know how
					// for now we play it safe and just record nothing for minimal
					// module that uses can handle which entry is important
			
			RemoveUnwantedEntries(o_toFill, keysToKeep);
		}
	}
}
