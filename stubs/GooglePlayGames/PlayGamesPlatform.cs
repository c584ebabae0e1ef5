// Stand-in for the Play Games plugin: the social platform, which signs the local user in through
// the Play Games client made for this platform.
using System;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        private static PlayGamesPlatform s_instance = null;

        private PlayGamesLocalUser m_tLocalUser;

        private PlayGamesPlatform(IPlayGamesClient i_client)
        {
            m_tLocalUser = new PlayGamesLocalUser(i_client);
        }

        public static bool DebugLogEnabled
        {
            get { return OurUtils.Logger.DebugLogEnabled; }
            set { OurUtils.Logger.DebugLogEnabled = value; }
        }

        /// <summary>
        /// Each call makes a new platform with a new client.
        /// </summary>
        public static void InitializeInstance(PlayGamesClientConfiguration i_config)
        {
            s_instance = new PlayGamesPlatform(PlayGamesClientFactory.GetPlatformPlayGamesClient(i_config));
        }

        /// <summary>
        /// Makes the platform Social.Active, first with the default configuration if none was given.
        /// </summary>
        public static PlayGamesPlatform Activate()
        {
            if (s_instance == null)
            {
                InitializeInstance(new PlayGamesClientConfiguration.Builder().Build());
            }
            Social.Active = s_instance;
            return s_instance;
        }

        public ILocalUser localUser
        {
            get { return m_tLocalUser; }
        }
    }

    /// <summary>
    /// The local player as the client knows them.
    /// </summary>
    public class PlayGamesLocalUser : ILocalUser
    {
        private IPlayGamesClient m_tClient;

        public PlayGamesLocalUser(IPlayGamesClient i_client)
        {
            m_tClient = i_client;
        }

        public void Authenticate(Action<bool> i_callback)
        {
            m_tClient.Authenticate(i_callback);
        }

        public bool authenticated
        {
            get { return m_tClient.IsAuthenticated(); }
        }

        public string userName
        {
            get { return m_tClient.GetUserDisplayName(); }
        }
    }
}
