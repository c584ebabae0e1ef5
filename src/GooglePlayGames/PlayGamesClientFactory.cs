using GooglePlayGames.Android;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using GooglePlayGames.Native;
using UnityEngine;
using GooglePlayGames.OurUtils;
using GooglePlayGames.BasicApi.Multiplayer;
using GooglePlayGames.Native.Cwrapper;

namespace GooglePlayGames
{
    /// <summary>
    /// Handles creation of play games client to the current platform.
    /// This object can be easily mocked to plug-in another behaviour while testing.
    /// Classes that inherited from this one should only be used during testing and in this scenario
    /// we should compile out all references from the actual PlayGamesClientFactory object, so the
    /// game can be executed on Unity editor without the actual SDK.
    /// </summary>
    internal class PlayGamesClientFactory
    {

        /// <summary>
        /// Instanciate the proper PlayGamesClient according to the current platform and configuration.
        /// </summary>
        /// <param name="config">Server/Client configuration.</param>
        internal static IPlayGamesClient GetPlatformPlayGamesClient(PlayGamesClientConfiguration config)
        {
            // If we are on Editor, just return the dummy client that will not do anything
            if (Application.isEditor)
            {
                // In the editor a DummyClient is returned, so nothing here depends on the native
                // plugin being present; sign-in and achievement calls made in the editor reach
                // only that client.
                OurUtils.Logger.d("Creating IPlayGamesClient in editor, using DummyClient.");
                return new DummyClient();
            }

            OurUtils.Logger.d ("Creating Android IPlayGamesClient Client");
            // Every non-editor platform falls through to the native client; no other platform is
            // checked, so any player build gets this one.
            return new Native.NativeClient(config,
                new AndroidClient());
            
        }
    }
}
