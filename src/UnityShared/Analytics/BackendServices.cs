using System.Collections.Generic;
using BackEnd;
using UnityEngine;

namespace UnityShared.Analytics
{
	/// <summary>
	/// Keeps the running analytics and push notification services and hands them the game's
	/// events. The push server is out of reach, so OneSignal is only recorded as running.
	/// </summary>
	public class BackendServices
	{
		private static BackendServices s_instance = null;

		private List<AnalyticsServiceTypeID> m_runningAnalyticsServices;
		private List<PushNotifServiceTypeID> m_runningPushNotifServices;
		private FlurryUnityBridge m_tFlurryBridge;

		public BackendServices()
		{
			m_runningAnalyticsServices = new List<AnalyticsServiceTypeID>();
			m_runningPushNotifServices = new List<PushNotifServiceTypeID>();
			m_tFlurryBridge = null;
		}

		public static BackendServices GetInstance()
		{
			if (s_instance == null)
			{
				s_instance = new BackendServices();
			}
			return s_instance;
		}

		/// <summary>
		/// A service already running is left as it is.
		/// </summary>
		public void InitAnalyticsService(AnalyticsServiceTypeID i_serviceType)
		{
			if (m_runningAnalyticsServices.Contains(i_serviceType))
			{
				return;
			}

			if (i_serviceType == AnalyticsServiceTypeID.Flurry)
			{
				// AnalyticsManager.Init calls this before the manager counts as initialised, so
				// the manager is found rather than got: Get() would run its Init again.
				AnalyticsManager analyticsMan = Object.FindObjectOfType<AnalyticsManager>();
				m_tFlurryBridge = new FlurryUnityBridge();
				m_tFlurryBridge.AppStarted(new FlurryConnectionSettings { m_apiKey = analyticsMan.m_FlurryAPIKeyAndroid });
			}
			m_runningAnalyticsServices.Add(i_serviceType);
		}

		public void Analytics_SendEvent(string i_eventName, AnalyticEvent i_eventData)
		{
			for (int i = 0; i < m_runningAnalyticsServices.Count; ++i)
			{
				switch (m_runningAnalyticsServices[i])
				{
					case AnalyticsServiceTypeID.UnityAnalytics:
						Dictionary<string, object> eventDict = new Dictionary<string, object>();
						i_eventData.PushDataToDict(eventDict);
						UnityEngine.Analytics.Analytics.CustomEvent(i_eventName, eventDict);
						break;
					case AnalyticsServiceTypeID.Flurry:
						Dictionary<string, string> eventStringDict = new Dictionary<string, string>();
						i_eventData.PushDataToDict(eventStringDict);
						m_tFlurryBridge.SendEvent(i_eventName, eventStringDict);
						break;
					default:
						// None sends nothing
						break;
				}
			}
		}

		/// <summary>
		/// Neither Unity Analytics nor the Flurry bridge needs a per-frame call.
		/// </summary>
		public void Analytics_Update()
		{
		}

		public void Analytics_Shutdown()
		{
			m_runningAnalyticsServices.Clear();
			m_tFlurryBridge = null;
		}

		public void InitPushNotificationService(PushNotifServiceTypeID i_serviceType)
		{
			if (!m_runningPushNotifServices.Contains(i_serviceType))
			{
				m_runningPushNotifServices.Add(i_serviceType);
				Debug.Log("BackendServices: push notification service " + i_serviceType + " running.");
			}
		}

		/// <summary>
		/// The push server is out of reach, so there is nothing to pump.
		/// </summary>
		public void PushNotifService_Update()
		{
		}

		public void PushNotifService_Shutdown()
		{
			m_runningPushNotifServices.Clear();
		}
	}
}
