using System.Collections.Generic;
using UnityShared.Utils;


namespace UnityShared.Analytics
{
	/// <summary>
	/// Base event: a name plus measure sets under unique keys, flattened into one dictionary when
	/// sent. Subclasses set m_built in BuildEvent.
	/// </summary>
	public abstract class AnalyticEvent
	{
		protected Dictionary<string, MeasureSet> m_measureSetsIncluded;
		protected bool m_built;
		protected string m_eventName;
		protected ulong m_iEventIDHash;


		public AnalyticEvent()
		{
			m_eventName = "DefaultEventName";
			m_measureSetsIncluded = null;
			Reset();
		}

		private void Reset()
		{
			if (m_measureSetsIncluded == null)
			{
				m_measureSetsIncluded = new Dictionary<string, MeasureSet>();
			}
			m_measureSetsIncluded.Clear();

			m_built = false;
		}

		public string GetName()
		{
			return m_eventName;
		}

		public ulong GetIDHash()
		{
			return m_iEventIDHash;
		}

		public MeasureSet GetMeasureSet(string i_measureSetKey)
		{
			MeasureSet retVal = null;
			if (m_measureSetsIncluded != null && i_measureSetKey != null && m_measureSetsIncluded.ContainsKey(i_measureSetKey))
			{
				retVal = m_measureSetsIncluded[i_measureSetKey];
			}
			return retVal;
		}

		public bool IsBuilt()
		{
			return m_built;
		}

		/// <summary>
		/// The first set under a key wins. A null key or set is ignored.
		/// </summary>
		public void IncludeMeasureSet(string i_measureSetKey, MeasureSet i_measureSet)
		{
			if (i_measureSetKey != null && i_measureSet != null)
			{
				if (m_measureSetsIncluded == null)
				{
					m_measureSetsIncluded = new Dictionary<string, MeasureSet>();
				}
				if (!m_measureSetsIncluded.ContainsKey(i_measureSetKey))
				{
					m_measureSetsIncluded.Add(i_measureSetKey, i_measureSet);
				}
			}
		}

		virtual public void BuildEvent()
		{
			// Hashes the name as it is at call time, so m_eventName must be set before
			// base.BuildEvent runs.
			m_iEventIDHash = HashUtils.Hash(m_eventName);
		}

		virtual public void LoadAllData()
		{
			if (m_measureSetsIncluded != null)
			{
				foreach (KeyValuePair<string, MeasureSet> msEntry in m_measureSetsIncluded)
				{
					msEntry.Value.LoadData();
				}
			}
		}


		/// <summary>
		/// Every included set reloads its data just before writing into the shared dictionary.
		/// Entry order is not defined.
		/// </summary>
		virtual public void PushDataToDict(Dictionary<string, object> o_toFill)
		{
			if (o_toFill != null && m_measureSetsIncluded != null)
			{
				foreach (KeyValuePair<string, MeasureSet> msEntry in m_measureSetsIncluded)
				{
					if (msEntry.Value != null)
					{
								// not sure if we should call this here as it could screw up some eventbuilder work
								// but at the event this is folded in for collection it needs to be
								// might be safer to do at check out step but need to have another stage there.
						msEntry.Value.LoadData();
						msEntry.Value.PushDataToDict(o_toFill);
					}
				}
			}
		}

		/// <summary>
		/// Only d and i survive the minimal form.
		/// </summary>
		virtual public void PushDataToDict_Minimal(Dictionary<string, object> o_toFill)
		{
			PushDataToDict(o_toFill);

					// remove products that might have applied to a minimal event not needed.
					// for saving memory display in QuickPeek is an example
			HashSet<string> keysToKeep = new HashSet<string>{"d", "i"};

			RemoveUnwantedEntries(o_toFill, keysToKeep);
		}

		/// <summary>
		/// Values go through ToString in the current culture, so a float 1.5 may become "1,5". Null
		/// becomes the text "null". Add throws if o_toFill already holds a key.
		/// </summary>
		virtual public void PushDataToDict(Dictionary<string, string> o_toFill)
		{
			Dictionary<string, object> dataDict = new Dictionary<string, object>();
			PushDataToDict(dataDict);

					// now have to convert the data to string values
					// this is cheaper than iterating and calling the methods again for the strings
			foreach(KeyValuePair<string, object> dictEntry in dataDict)
			{
							// object.ToStirng() is being used to convert the data.
							// might flag to prohibit conversion of integers to strings.
				if (dictEntry.Value == null)
				{
					o_toFill.Add(dictEntry.Key, "null");
				}
				else
				{
					o_toFill.Add(dictEntry.Key, dictEntry.Value.ToString());
				}
				
			}
		}

		/// <summary>
		/// Same conversion as above, applied after the minimal filter.
		/// </summary>
		virtual public void PushDataToDict_Minimal(Dictionary<string, string> o_toFill)
		{
			Dictionary<string, object> dataDict = new Dictionary<string, object>();
			PushDataToDict_Minimal(dataDict);
			
					// now have to convert the data to string values
					// this is cheaper than iterating and calling the methods again for the strings
			foreach(KeyValuePair<string, object> dictEntry in dataDict)
			{
							// object.ToStirng() is being used to convert the data.
							// might flag to prohibit conversion of integers to strings.
				if (dictEntry.Value == null)
				{
					o_toFill.Add(dictEntry.Key, "null");
				}
				else
				{
					o_toFill.Add(dictEntry.Key, dictEntry.Value.ToString());
				}
			}
		}



		virtual public void PushDataPostProcess(Dictionary<string, object> o_filledData)
		{
		}

		virtual public void PushDataPostProcess(Dictionary<string, string> o_filledData)
		{
		}


		/// <summary>
		/// Removes every key not in i_keysToKeep, and an empty keep set empties the dictionary. A
		/// null argument does nothing. Keys are gathered first because removing while enumerating a
		/// Dictionary throws.
		/// </summary>
		protected void RemoveUnwantedEntries(Dictionary<string, object> io_dict, HashSet<string> i_keysToKeep)
		{
			if (io_dict != null && i_keysToKeep != null)
			{
						// Keys are not allowed to be modified. Make a list and then remvove.
				List<string> keysToDelete = new List<string>();

				foreach(KeyValuePair<string, object> dictEntry in io_dict)
				{
					if (!i_keysToKeep.Contains(dictEntry.Key))
					{
						keysToDelete.Add(dictEntry.Key);
					}
				}
				for (int i=0; i<keysToDelete.Count; ++i)
				{
					io_dict.Remove(keysToDelete[i]);
				}
			}
		}



	}
}
