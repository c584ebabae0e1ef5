// Stand-in for the Play Games plugin: the player build's client. It stands in for the sign-in
// service: signing in always works and signs in the stand-in player.
using System;
using GooglePlayGames.Android;
using GooglePlayGames.BasicApi;

namespace GooglePlayGames.Native
{
    public class NativeClient : IPlayGamesClient
    {
        /// <summary>
        /// Stand-in only: the name of the local player the sign-in service reports.
        /// </summary>
        public static string StandInPlayerName = "Player";

        private string m_sUserName;

        /// <summary>
        /// The sign-in stand-in needs nothing from the configuration or the Android client.
        /// </summary>
        public NativeClient(PlayGamesClientConfiguration i_config, AndroidClient i_androidClient)
        {
            m_sUserName = null;
        }

        public void Authenticate(Action<bool> i_callback)
        {
            m_sUserName = StandInPlayerName;
            OurUtils.Logger.d("Authenticated as " + m_sUserName);
            i_callback(true);
        }

        public bool IsAuthenticated()
        {
            return m_sUserName != null;
        }

        public string GetUserDisplayName()
        {
            return m_sUserName;
        }
    }
}
