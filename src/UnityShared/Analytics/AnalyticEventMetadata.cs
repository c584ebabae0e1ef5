/*
 * Keeps trigger statistics for one event, namely the last trigger time and the counts for this
 * session and the whole lifetime, and writes them as measures into a dictionary. RecordTriggered
 * is the one path that updates all three values. OnSessionStart resets only the session count, so
 * it must run at each session start for that count to hold.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

namespace UnityShared.Analytics
{
	[Serializable]
	public class AnalyticEventMetadata : MeasureSet
	{
        /// <summary>
        /// Keys under which PushDataToDict stores the three values.
        /// </summary>
        public const string MeasureId_MEASURE_DATE = "d";
        public const string MeasureId_EVENT_COUNT_THIS_SESSION = "e";
		public const string MeasureId_EVENT_COUNT_FOR_ENTIRE_LIFETIME = "e_cnt";
        
        private double m_lastTriggered_unixTimestamp;

		//  How many times this event was triggered this session:
		private int m_numTriggeredThisSession;

		//  How many times this event was triggered over the course of the user's lifetime:
		private int m_numTriggeredLifetime;

		public AnalyticEventMetadata() :
			base("AnalyticEventMetaData_MeasureSet")
		{
			// -1 marks an event that was never triggered; RecordTriggered replaces it with a Unix
			// timestamp.
			m_lastTriggered_unixTimestamp = -1;
			m_numTriggeredThisSession = 0;
			m_numTriggeredLifetime = 0;
		}


		public void 	OnSessionStart()
		{
			m_numTriggeredThisSession = 0;
		}
        
		public double			GetTimestampForLastTriggered()
		{
			return m_lastTriggered_unixTimestamp;
		}

		public int 		GetTriggeredThisSession()
		{
			return m_numTriggeredThisSession;
		}

		public int 		GetTriggeredLifetime()
		{
			return m_numTriggeredLifetime;
		}

		public void 	RecordTriggered()
		{
			IncrementNumTriggeredThisSession();
			IncrementNumTriggeredLifetime();
			
			double curTimestamp = HelperUtils.UnixTimeStamp();
			SetTimestampForLastTriggered(curTimestamp);
		}

		private void 	SetTimestampForLastTriggered(double i_timestamp)
		{
			m_lastTriggered_unixTimestamp = i_timestamp;
		}

		private void 	IncrementNumTriggeredThisSession()
		{
			// A negative count is clamped to zero before the increment, so -3 becomes 1, not -2.
			if (m_numTriggeredThisSession < 0)
				m_numTriggeredThisSession = 0;
			
			++m_numTriggeredThisSession;
		}
	
		private void 	IncrementNumTriggeredLifetime()
		{
			if (m_numTriggeredLifetime < 0)
				m_numTriggeredLifetime = 0;
			
			++m_numTriggeredLifetime;
		}

		public override void 	LoadData()
		{
		}

		/// <summary>
		/// Uses Dictionary.Add, so the target must not already hold any of the three keys, or an
		/// ArgumentException is thrown.
		/// </summary>
		public override void 	PushDataToDict(Dictionary<string, System.Object> o_toFill)
		{
			o_toFill.Add(MeasureId_MEASURE_DATE, m_lastTriggered_unixTimestamp);
			o_toFill.Add(MeasureId_EVENT_COUNT_THIS_SESSION, m_numTriggeredThisSession);
			o_toFill.Add(MeasureId_EVENT_COUNT_FOR_ENTIRE_LIFETIME, m_numTriggeredLifetime);
		}
	}
}
