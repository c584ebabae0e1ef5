/*
 * Runs an AnalyticEvent through building and sending in one call, letting registered listeners see
 * the event after it is built and before it is sent. RunAndSend stores the event, has it build
 * itself and load its data, notifies every listener, and then hands it to DoSend on
 * AnalyticsManager. Listeners are kept under a string ID in a dictionary created on the first
 * registration.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

namespace UnityShared.Analytics
{
	/// <summary>
	/// Used for building and sending an AnalyticEvent.
	/// </summary>
	public class AnalyticsEventBuilder : IAnalyticEventBuildNotifier
	{
		/// <summary>
		/// Holds the event from the latest RunAndSend and stays set afterwards.
		/// </summary>
		private AnalyticEvent m_eventData;
		
		Dictionary<string, IAnalyticEventBuildListener> m_listenersForAnalyticEventBuild;
		
		public	AnalyticsEventBuilder()
		{
			m_eventData = null;
			m_listenersForAnalyticEventBuild = null;
		}

		public void RunAndSend(AnalyticEvent i_eventData)
		{
			SetEventData(i_eventData);

			// For a null event the build step is skipped, but SendEvent still runs and passes null
			// to DoSend.
			BuildEvent();
			SendEvent();
		}


		private void	SetEventData(AnalyticEvent i_eventData)
		{
			m_eventData = i_eventData;
		}

		private void 	BuildEvent()
		{
			if (m_eventData != null)
			{
				// Listeners are notified only after both BuildEvent and LoadAllData have run, so
				// they see the loaded event.
				m_eventData.BuildEvent();			// CALLBACK: build the event
				m_eventData.LoadAllData();

				NotifyAll_AnalyticEventBuildListeners(m_eventData);
			}
		}

		private void 	SendEvent()
		{
			AnalyticsManager mgr = AnalyticsManager.Get();
			mgr.DoSend(m_eventData);
		}




		// IAnalyticEventBuildNotifier implementation:
		public void Register_AnalyticEventBuildListener(string 	i_listenerUID,
														IAnalyticEventBuildListener i_listenerToRegister)
		{
			if (i_listenerUID != null && i_listenerToRegister !=  null)
			{
				if (m_listenersForAnalyticEventBuild == null)
				{
					m_listenersForAnalyticEventBuild = new Dictionary<string, IAnalyticEventBuildListener>();
				}
				
				// Registering an existing ID replaces its listener, so each ID maps to at most one
				// listener; a null ID or listener is ignored.
				if (m_listenersForAnalyticEventBuild.ContainsKey(i_listenerUID))
				{
					m_listenersForAnalyticEventBuild[i_listenerUID] = i_listenerToRegister;
				}
				else
				{
					m_listenersForAnalyticEventBuild.Add(i_listenerUID, i_listenerToRegister);
				}
			}
		}

		public void Unregister_AnalyticEventBuildListener(string i_listenerUID)
		{
			// A null or unknown ID has no effect.
			if (i_listenerUID != null && m_listenersForAnalyticEventBuild != null &&
				m_listenersForAnalyticEventBuild.ContainsKey(i_listenerUID))
			{
				m_listenersForAnalyticEventBuild.Remove(i_listenerUID);
			}
		}

		public void NotifyAll_AnalyticEventBuildListeners(AnalyticEvent i_eventData)
		{
			if (m_listenersForAnalyticEventBuild != null)
			{
				// Listeners run in dictionary order. If a listener registers or unregisters during
				// this loop, the dictionary changes while it is being enumerated, and that throws
				// InvalidOperationException.
				foreach (KeyValuePair<string, IAnalyticEventBuildListener> pair in m_listenersForAnalyticEventBuild)
				{
					IAnalyticEventBuildListener listener = pair.Value;
					if (listener != null)
					{
						listener.AnalyticEventWasBuilt(i_eventData);
					}
				}
			}
		}
	}
}
