using BackEnd;
using UnityEngine;
using UnityShared.Analytics;
using UnityShared.IO;
using System.IO;
using UnityEngine.SceneManagement;

namespace UnityShared.PushNotifications
{
    /// <summary>
    /// Builds the permission schedule named by PermissionRequestType and restores its saved state.
    /// It feeds the schedule analytic events and scene loads, and starts the push service.
    /// </summary>
    public class PushNotificationsManager : MonoBehaviour, IAnalyticEventBuildListener, IInGamePushNotifPermissionPopupListener
	{
        // main flag set in unity inspector .. for now only OneSignal push notif backend service available
        public bool Use_OneSignal;

        /// <summary>
        /// Must equal a key in CreatePermissionRequestType. An unknown key yields no schedule.
        /// </summary>
        public string PermissionRequestType = "Immediate";            // string that decides which mechanism to use to request the user give the game permission to send them push notifications
        protected PushNotifPermissionRequestMethod m_permissionRequestMethod;             // class to keep track of how many times the user will be prompted to give permission to use push notifications, determines when the next time is to ask the user
        protected bool m_initialisedManager;
        protected bool m_initialisedPushNotifService;                 // only since the user can deny permissions, need to call this AFTER push notifications are made



        public PushNotificationsManager()
        {
            m_permissionRequestMethod = null;
            m_initialisedManager = false;
            m_initialisedPushNotifService = false;
        }



        /// <summary>
        /// Only one branch runs per frame. The first frame initialises; later frames either pump
        /// the push service or try to start it, so the service is first pumped the frame after it
        /// starts.
        /// </summary>
        private void Update()
        {
            // check for manager initialisation
            if(!m_initialisedManager)
            {
                InitManager();
            }
            // if the manager IS initialised, also check for initialisation of push-notif services
            else if(m_initialisedPushNotifService)
            {
                BackendServices.GetInstance().PushNotifService_Update();
            }
            // do some extra checks to see if the user has given permission to send us push notifications
            else if(DoesUserAllowUsToUsePushNotifications())
            {
                InitSpecifiedPushNotifServices();
            }
        }



        /// <summary>
        /// Shutdown is requested even if the push service was never initialised.
        /// </summary>
        void OnDestroy()
        {
            BackendServices.GetInstance().PushNotifService_Shutdown();
        }




        /// <summary>
        /// Paired with OnDisable so the static sceneLoaded event stops calling this object while it
        /// is disabled.
        /// </summary>
        void OnEnable()
        {
            SceneManager.sceneLoaded += OnSceneFinishedLoading;
        }

        void OnDisable()
        {
            SceneManager.sceneLoaded -= OnSceneFinishedLoading;
        }


        /// <summary>
        /// A quit before the first Update leaves the saved file untouched.
        /// </summary>
        void OnApplicationQuit()
        {
            if(m_initialisedManager)
            {
                SaveDataToLocalFile();
            }
        }



        public bool IsManagerInitialised()
        {
            return m_initialisedManager;
        }




        /// <summary>
        /// Loading runs first so saved ask counts are kept when their mode still matches.
        /// </summary>
        private void InitManager()
        {
            if (!m_initialisedManager)
            {
                // initialise the manager so all these methods don't get called until ready
                m_initialisedManager = false;


                // load data for push notifications (how many times user was asked for permission etc)
                LoadDataFromLocalFile();

                // now create push notifications permission method .. load() may have found data in a saved file from a previous session
                if ((m_permissionRequestMethod == null) || (m_permissionRequestMethod.GetModeId() != PermissionRequestType))
                {
                    // Reached when nothing was loaded or the saved mode differs from
                    // PermissionRequestType. The saved ask count and timestamp are then discarded.
                    m_permissionRequestMethod = CreatePermissionRequestType(PermissionRequestType);
                }


                // CHECKS
                //
                //
                if (m_permissionRequestMethod != null)
                {
                    // Keeps the public field in step with the live schedule. It stays unchanged if
                    // no schedule exists.
                    PermissionRequestType = m_permissionRequestMethod.GetModeId();
                }

                // Immediate mode skips waiting and starts push services during init.
                if((m_permissionRequestMethod != null) && (m_permissionRequestMethod.GetModeId() == "Immediate"))
                {
                    InitSpecifiedPushNotifServices();
                }


                // give the manager access to all the analytic events
                AnalyticsManager.Get().Register_AnalyticEventBuildListener("PushNotificationsManager", this);



                // setup is complete
                m_initialisedManager = true;
            }
        }

        /// <summary>
        /// The body runs only once; later calls return true. The done flag is set even when
        /// Use_OneSignal is false, so no service starts afterwards. It returns false only on that
        /// first call with no service flagged.
        /// </summary>
        private bool InitSpecifiedPushNotifServices()
        {
            if (!m_initialisedPushNotifService)
            {
                Debug.Log("Initialising Specified Push Notifications Services");

                bool initialisedAtLeastOne = false;

                // Check for specific flagged push notification backend service
                if (Use_OneSignal)
                {
                    // init push notif service
                    BackendServices.GetInstance().InitPushNotificationService(PushNotifServiceTypeID.OneSignal);
                    
                    Debug.Log("Started OneSignal");

                    initialisedAtLeastOne = true;
                }


                // init process is complete
                m_initialisedPushNotifService = true;


                return initialisedAtLeastOne;
            }

            return true;
        }

        public bool DoesUserAllowUsToUsePushNotifications()
        {
            return true;
        }



        // saving and loading all about frequency of how many times the user was prompted for permission
        #region Load Save
        private bool LoadDataFromLocalFile()
        {
            bool success = true;

            bool wasFilePresent = false;

            MyGameFileSystem fileSystem = MyGameFileSystem.Get();
            // Replaces the current schedule with whatever was read. The return value only says
            // whether the file existed.
            m_permissionRequestMethod = fileSystem.DeserialiseFromBinFile<PushNotifPermissionRequestMethod>(
                                            fileSystem.GetFullPath_PushNotificationsDir() + "/PermissionRequestData.ser",
                                            out wasFilePresent);

            success = wasFilePresent;


            return success;
        }

        private void SaveDataToLocalFile()
        {
            if( m_permissionRequestMethod != null )
            {
                MyGameFileSystem fileSystem = MyGameFileSystem.Get();
                string dirPath = fileSystem.GetFullPath_PushNotificationsDir();

                // CreateDirectory builds missing parents and does nothing if the folder exists, so
                // the first save works.
                Directory.CreateDirectory(dirPath);
                // The file name must match the one read in LoadDataFromLocalFile.
                fileSystem.SerialiseToBinFile<PushNotifPermissionRequestMethod>(dirPath + "/PermissionRequestData.ser", m_permissionRequestMethod);
            }
        }
        #endregion



        /// <summary>
        /// Scene loads before init completes are dropped, not queued.
        /// </summary>
        protected virtual void OnSceneFinishedLoading(Scene i_scene, LoadSceneMode i_mode)
        {
            if(m_initialisedManager && (m_permissionRequestMethod != null))
            {
                m_permissionRequestMethod.SceneWasLoaded(i_scene);
            }
        }



		#region IAnalyticEventBuildListener
        /// <summary>
        /// Every built event is forwarded; the schedule decides which names it reacts to.
        /// </summary>
        public virtual void AnalyticEventWasBuilt(AnalyticEvent i_eventData)
        {
            if (m_permissionRequestMethod != null)
            {
                m_permissionRequestMethod.AnalyticEventWasBuilt(i_eventData);
            }
        }
		#endregion



		#region IInGamePushNotifPermissionPopupListener

        public virtual GameObject GetAllowPushNotificationsPopup()
        {
            GameObject gui = null;

            return gui;
        }

        public void GameSpecificAllowPushNotifPopup_ReturnedWithOutcome(bool i_allow, bool i_later, bool i_cancel)
		{
            // Only Allow acts. Later and Cancel leave the schedule as it is.
            if(i_allow)
            {
                // the user allowed push notifications .. call the push notifs init method
                InitSpecifiedPushNotifServices();
            }
            else if (i_later)
            {
                // the user said that they wish to give permission later .. nothing
            }
            else if (i_cancel)
            {
                // the user said that they DO NOT wish to give permission to use push notifs .. nothing
            }
		}

		#endregion



		#region private methods
        // choose how to ask the user for permission based on the given request type key
        protected virtual PushNotifPermissionRequestMethod CreatePermissionRequestType(string i_permissionRequestTypeKey)
        {
            PushNotifPermissionRequestMethod permissionRequestMethod = null;

            // Each key must equal the mode id of the class it creates. Otherwise the saved
            // schedule would never match PermissionRequestType and would be rebuilt on every
            // launch.
            if (i_permissionRequestTypeKey == "Immediate")
            {
                permissionRequestMethod = new PushNotifPermissionRequestMethod_Immediate();
            }
            else if (i_permissionRequestTypeKey == "OnSessionStart")
            {
                permissionRequestMethod = new PushNotifPermissionRequestMethod_OnSessionStart();
            }
            else if(i_permissionRequestTypeKey == "DeferredMode_DayOneDayFourDayEight")
            {
                permissionRequestMethod = new PushNotifPermissionRequestMethod_DeferredMode_DayOneDayFourDayEight();
            }

            return permissionRequestMethod;
        }
		#endregion
	}
}
