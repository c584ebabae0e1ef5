// Stand-in for the Play Games plugin: what the platform asks of a sign-in client.
using System;

namespace GooglePlayGames.BasicApi
{
    public interface IPlayGamesClient
    {
        /// <summary>
        /// Signs the local player in; the callback gets whether it worked.
        /// </summary>
        void Authenticate(Action<bool> i_callback);
        bool IsAuthenticated();
        /// <summary>
        /// Null while nobody is signed in.
        /// </summary>
        string GetUserDisplayName();
    }
}
