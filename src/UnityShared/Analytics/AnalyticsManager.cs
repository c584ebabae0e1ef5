/*
 * A Unity singleton component that starts the analytics backends, keeps a measure set store saved
 * on disk and passes events on. Get finds or creates the component and runs Init once. Init starts
 * the chosen backend services, loads or creates the store, loads the saved analytics data and
 * raises the session counters. Update drives the backend each frame and saves the store and the
 * analytics data every 60 seconds. Quitting adds the session length to the total game time and
 * saves again. Event building goes through an AnalyticsEventBuilder, while DoSend hands an event
 * to the backend unless its name is blocked.
 */
using UnityEngine;
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityShared.Analytics;
using System.Collections.Generic;

namespace UnityShared.Analytics
{
public class AnalyticsManager : MonoBehaviour, IAnalyticEventBuildNotifier
{
	/// <summary>
	/// Seconds between the timed saves in Update, counted down by Time.deltaTime.
	/// </summary>
	private static readonly float SAVE_TIMER_DEFAULT = 60.0f;

	public bool Use_UnityAnaltyics = true;
	public bool Use_Flurry = false;

	/// <summary>
	/// Filled by AnalyticsData.LoadAnalyticsData in Init, so it has no value until Init has run.
	/// </summary>
	public AnalyticsData m_analyticsData;

	/// <summary>
	/// {0} is Application.persistentDataPath. The save step creates this folder first because
	/// File.Create does not create missing folders.
	/// </summary>
	public static readonly string MEASURESET_STORE_LOCAL_FOLDER_FMT_STRING = "{0}/MeasureSetStorage/MeasureSetStore/";
	public static readonly string MEASURESET_STORE_LOCAL_FULL_PATH_FMT_STRING = "{0}/MeasureSetStorage/MeasureSetStore/MeasureSetStore.ser";


		// specific
	public string m_FlurryAPIKeyIOS;
	public string m_FlurryAPIKeyAndroid;



	/// <summary>
	/// Countdown in seconds. Init sets it to SAVE_TIMER_DEFAULT, and so does each timed save.
	/// </summary>
	private float saveTimer;
	/// <summary>
	/// Stops Init from running twice, which would count the session twice. Start and CreateInstance
	/// both check it.
	/// </summary>
	protected bool m_initialised = false;

	// Singleton code
	protected const string m_singletonGObjectName = "Singleton AnalyticsManager";
	/// <summary>
	/// Set by CreateInstance and cleared by DestroyInstance.
	/// </summary>
	private static AnalyticsManager s_instance = null;


	private MeasureSetStore m_measureSetStore;
	private AnalyticsEventBuilder m_eventBuilder;
	/// <summary>
	/// Event names that DoSend drops. If this is null, every event is allowed.
	/// </summary>
	protected HashSet<string> m_eventsNotToSend;



	private AnalyticsManager()
	{
		s_instance        = null;
		m_initialised     = false;
	}

	/// <summary>
	/// Covers a component placed in a scene that no one has reached through Get.
	/// </summary>
	private void Start()
	{
		if (!m_initialised)
		{
			Init();
		}
	}

	public static AnalyticsManager Get()
	{
		if (s_instance == null)
		{
			CreateInstance();
		}
		return s_instance;
	}

	/// <summary>
	/// An existing component in the scene is used first. Only a new object gets
	/// m_singletonGObjectName, and DestroyInstance uses that name to decide whether to destroy the
	/// whole GameObject.
	/// </summary>
	private static void CreateInstance()
	{
		// Search for existing instance.
		s_instance = FindObjectOfType<AnalyticsManager>();

		// Create new instance if one doesn't already exist.
		if (s_instance == null)
		{
			GameObject singleton = new GameObject(m_singletonGObjectName);
			s_instance = singleton.AddComponent<AnalyticsManager>();
		}

		if (s_instance != null && !s_instance.m_initialised)
		{
			s_instance.Init();
		}
	}

	/// <summary>
	/// The backend analytics are shut down even when no instance exists. Afterwards only the
	/// component is removed, unless this class created the GameObject.
	/// </summary>
	public static void DestroyInstance()
	{
				// also destroy any services in the service list. Nobody else will.

		BackendServices.GetInstance().Analytics_Shutdown();

		if (s_instance != null)
		{
			GameObject aGameObject = s_instance.gameObject;

			Destroy(aGameObject.GetComponent<AnalyticsManager>());

			if (aGameObject.name == m_singletonGObjectName)
			{
				Destroy(aGameObject);
			}
			s_instance = null;
		}
	}

	protected void Init()
	{
		if (m_initialised)
			return;


		bool servicesInitSuccess = false;
		BackendServices backendServices = BackendServices.GetInstance();


		if (backendServices != null)
		{
			List<AnalyticsServiceTypeID> lstServicesToInit = new List<AnalyticsServiceTypeID>();

			// With both flags off, AnalyticsServiceTypeID.None is still passed, so the backend
			// always gets at least one init call.
			if (!Use_UnityAnaltyics && !Use_Flurry)
			{
				lstServicesToInit.Add(AnalyticsServiceTypeID.None);
			}
			else
			{
				if (Use_UnityAnaltyics)
				{
					lstServicesToInit.Add(AnalyticsServiceTypeID.UnityAnalytics);
				}

				if (Use_Flurry)
				{
					lstServicesToInit.Add(AnalyticsServiceTypeID.Flurry);
				}
			}
			for (int i=0; i<lstServicesToInit.Count; ++i)
			{
				backendServices.InitAnalyticsService(lstServicesToInit[i]);
			}
			servicesInitSuccess = true;
		}
		else
		{
					// Backend services does not exist. Likely means a scene was opened directly skipping the Init-scene
					// This also means that analytics wont be triggered.
					// throwing/printing error here would make testing scenes more troublesome.
					// For now will silent (but valid) fail here.
		}

		if (servicesInitSuccess)
		{
					// load serialized data while check server for update
			m_measureSetStore = null;
			// The load returns early when a store already exists, so the field is set to null
			// first to force a read from the file.
			bool didLoadSerializedData = LoadMeasureSetStorageFromLocalFile();
			servicesInitSuccess &= didLoadSerializedData;
					// if serialized data not loaded properly, create a new store
			if (m_measureSetStore == null)
			{
				// A missing or unreadable file falls back to an empty store.
				m_measureSetStore = new MeasureSetStore();
			}
			if (m_measureSetStore != null)
			{
				// A new store holds null measure sets. This fills any missing set before the
				// LoadData calls that follow.
				m_measureSetStore.MakeSureInternalsInit();

				m_measureSetStore.GetUniversalMS().LoadData();
				m_measureSetStore.GetGameAgnosticMS().LoadData();
			}
		}

		// The builder and the block list are created even without BackendServices. In that case
		// the store stays null and GetMeasureSetStore returns null.
		m_eventBuilder = new AnalyticsEventBuilder();

		saveTimer         = SAVE_TIMER_DEFAULT;
		// Any list given through SetEventsNotToSend before Init is replaced here.
		m_eventsNotToSend = new HashSet<string>();

		AnalyticsData.LoadAnalyticsData(out m_analyticsData);
		m_analyticsData.eventMetaData.OnSessionStart();


		//Tally task is here cause its not important enough to wait for a background process
		//also if the server happens to fail the player still gets what he deserves
		//after this session
		m_analyticsData.sessionCount++;
		m_analyticsData.sessionsToday++;
		m_analyticsData.sessionsSinceUpdate++;


		if (m_analyticsData.PlayerReactivated == true)
		{// int, cant be too large
			m_analyticsData.sessionCountSinceRactivation++;
		}
		// The raised counters are saved at once instead of waiting for the first timed save.
		AnalyticsData.SaveAnalyticsData(m_analyticsData);

		m_initialised = true;
	}

	void Update()
	{
		// Runs each frame. The backend is driven every frame, but saving happens only when the
		// countdown ends.
		BackendServices.GetInstance().Analytics_Update();

		saveTimer -= Time.deltaTime;
		// For example, at 60 frames per second deltaTime is about 0.0167, so a save comes roughly
		// every 3600 frames.
		if (saveTimer <= 0.0f)
		{
			saveTimer = SAVE_TIMER_DEFAULT;

					// to be sure in case phone is off for days.
			SaveMeasureSetStorageToLocalFile();
			AnalyticsData.SaveAnalyticsData(m_analyticsData);
		}
	}

	void OnApplicationQuit()
	{
		if (m_initialised)
		{
            // The current Unix seconds minus the session start, cut to an int. For example,
            // 1000125.9 - 1000000 gives 125.
            int sessionDuration = (int)(HelperUtils.UnixTimeStamp() - m_analyticsData.timeSessionStart);
            m_analyticsData.totalGameTime += sessionDuration;
			AnalyticsData.SaveAnalyticsData(m_analyticsData);

					// to be sure
			SaveMeasureSetStorageToLocalFile();

		}
	}


	/// <summary>
	/// Passes the event to the event builder. m_eventBuilder only exists after Init.
	/// </summary>
	public virtual void SendEvent(AnalyticEvent theEvent)
	{
		m_eventBuilder.RunAndSend(theEvent);
	}


	/// <summary>
	/// Before Init the event is dropped silently. Events whose names are blocked are dropped as
	/// well.
	/// </summary>
	public virtual void DoSend(AnalyticEvent i_eventData)
	{
		if (!m_initialised)
		{
			return;
		}

		if (IsSendingAllowedForThisEvent(i_eventData.GetName()))
		{
			BackendServices.GetInstance().Analytics_SendEvent(i_eventData.GetName(), i_eventData);
		}
	}



	public MeasureSetStore GetMeasureSetStore()
	{
		return m_measureSetStore;
	}

	/// <summary>
	/// Each save overwrites the whole file, because File.Create empties an existing file.
	/// </summary>
	private void SaveMeasureSetStorageToLocalFile()
	{
		if (m_measureSetStore != null)
		{
			BinaryFormatter bfFormatter = new BinaryFormatter();

			string fileDirectory = string.Format(MEASURESET_STORE_LOCAL_FOLDER_FMT_STRING, Application.persistentDataPath);
			if (!Directory.Exists(fileDirectory))
			{
				Directory.CreateDirectory(fileDirectory);
			}

			string filePath = string.Format(MEASURESET_STORE_LOCAL_FULL_PATH_FMT_STRING, Application.persistentDataPath);
			FileStream fsFill = File.Create(filePath);
			bfFormatter.Serialize(fsFill, m_measureSetStore);
			fsFill.Close();
		}
	}

	/// <summary>
	/// Returns true only when the file exists and deserializes. The binder rejects any type outside
	/// the allowed set, and the resulting exception is logged, not thrown.
	/// </summary>
	public bool LoadMeasureSetStorageFromLocalFile()
	{
		bool didLoad = false;

		if (m_measureSetStore != null)
		{
					// we already have one.
					// should never really happen unless unity recycles the container instance between scene changes
			return didLoad;
		}

		string filePath = string.Format(MEASURESET_STORE_LOCAL_FULL_PATH_FMT_STRING, Application.persistentDataPath);

		if (File.Exists(filePath))
		{
			try
			{
				BinaryFormatter bf = new BinaryFormatter();
				bf.Binder = new MeasureSetStoreBinder();
				using (FileStream openedFile = File.Open(filePath, FileMode.Open))
				{
					m_measureSetStore = (MeasureSetStore)bf.Deserialize(openedFile);
				}
				didLoad = true;
			}
			catch(Exception e)
			{
				Debug.LogError(e.Message);
			}
		}
		else
		{
					// no need to create. will automatically create if null upon start.
		}

		// Reached with a store only after a successful read, because a store that already existed
		// returned early.
		if (m_measureSetStore != null)
		{
			m_measureSetStore.MarkAllMeasureSetsAsLoadedFromFile();
		}

		return didLoad;
	}


	/// <summary>
	/// Keeps the caller's set itself, so later changes to it change the filtering. Passing null
	/// allows all events.
	/// </summary>
	public virtual void SetEventsNotToSend(HashSet<string> i_eventsNotToSend)
	{
		m_eventsNotToSend = i_eventsNotToSend;
	}

	public bool IsSendingAllowedForThisEvent(string i_eventName)
	{
		bool isSendingAllowed = true;

		if (m_eventsNotToSend != null)
		{
			isSendingAllowed = !m_eventsNotToSend.Contains(i_eventName);
		}

		return isSendingAllowed;
	}

	public void BlockSendingOfEventType(string i_eventName)
	{
		if (m_eventsNotToSend == null)
		{
			m_eventsNotToSend = new HashSet<string>();
		}
		if (!m_eventsNotToSend.Contains(i_eventName))
		{
			m_eventsNotToSend.Add(i_eventName);
		}
	}
	public void UnblockSendingOfEventType(string i_eventName)
	{
		if (m_eventsNotToSend != null)
		{
			if (m_eventsNotToSend.Contains(i_eventName))
			{
				m_eventsNotToSend.Remove(i_eventName);
			}
		}
	}




	/// <summary>
	/// All three listener calls go to m_eventBuilder, so they need Init to have run.
	/// </summary>
	public void Register_AnalyticEventBuildListener(string i_listenerUID, IAnalyticEventBuildListener i_listenerToRegister)
	{
		m_eventBuilder.Register_AnalyticEventBuildListener(i_listenerUID, i_listenerToRegister);
	}

	public void Unregister_AnalyticEventBuildListener(string i_listenerUID)
	{
		m_eventBuilder.Unregister_AnalyticEventBuildListener(i_listenerUID);
	}

	public void NotifyAll_AnalyticEventBuildListeners(AnalyticEvent i_eventData)
	{
		m_eventBuilder.NotifyAll_AnalyticEventBuildListeners(i_eventData);
	}


			// only lets the stored measure set types and plain system/collection types through
	private sealed class MeasureSetStoreBinder : SerializationBinder
	{
		/// <summary>
		/// Resolves the assembly-qualified name without throwing. A type that cannot be resolved or
		/// is not allowed raises SerializationException, which fails the whole deserialize.
		/// </summary>
		public override Type BindToType(string assemblyName, string typeName)
		{
			Type resolvedType = Type.GetType(typeName + ", " + assemblyName, false);
			if (resolvedType == null || !IsAllowedType(resolvedType))
			{
				throw new SerializationException("Type not allowed in measure set storage: " + typeName);
			}
			return resolvedType;
		}

		/// <summary>
		/// Arrays are judged by their element type, and delegates are refused. Each generic
		/// argument must pass, and then the type itself must come from MeasureSetStore's assembly
		/// or from the System, System.Collections or System.Collections.Generic namespace. For
		/// example, Dictionary&lt;string,int&gt; passes, but List&lt;Action&gt; fails because
		/// Action is a delegate.
		/// </summary>
		private static bool IsAllowedType(Type i_type)
		{
			if (i_type.IsArray)
			{
				return IsAllowedType(i_type.GetElementType());
			}
			if (typeof(Delegate).IsAssignableFrom(i_type))
			{
				return false;
			}
			if (i_type.IsGenericType)
			{
				foreach (Type argType in i_type.GetGenericArguments())
				{
					if (!IsAllowedType(argType))
					{
						return false;
					}
				}
			}
			if (i_type.Assembly == typeof(MeasureSetStore).Assembly)
			{
				return true;
			}
			string typeNamespace = i_type.Namespace;
			// DelegateSerializationHolder is refused by name even though its namespace would
			// otherwise let it through.
			return (typeNamespace == "System" || typeNamespace == "System.Collections" || typeNamespace == "System.Collections.Generic")
				&& i_type.Name != "DelegateSerializationHolder";
		}
	}

}
}
