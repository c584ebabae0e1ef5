// Stand-in for the Play Games plugin: the client configuration. The sign-in stand-in needs no
// settings, so the builder only makes the default configuration.
namespace GooglePlayGames.BasicApi
{
    public struct PlayGamesClientConfiguration
    {
        public class Builder
        {
            public PlayGamesClientConfiguration Build()
            {
                return new PlayGamesClientConfiguration();
            }
        }
    }
}
