// Stand-in for the Play Games plugin: the editor's client, which has no sign-in service.
using System;

namespace GooglePlayGames.BasicApi
{
    public class DummyClient : IPlayGamesClient
    {
        /// <summary>
        /// Does nothing and reports a failed sign-in.
        /// </summary>
        public void Authenticate(Action<bool> i_callback)
        {
            OurUtils.Logger.d("Received method call on DummyClient - using stub implementation.");
            i_callback(false);
        }

        public bool IsAuthenticated()
        {
            return false;
        }

        public string GetUserDisplayName()
        {
            return null;
        }
    }
}
