// Stand-in for the Play Games plugin. PlayGamesClientFactory imports these namespaces; the sign-in
// needs nothing from them, and each holds this one type only so that its import compiles.
namespace GooglePlayGames.BasicApi.SavedGame
{
    internal static class SavedGameNamespace
    {
    }
}

namespace GooglePlayGames.BasicApi.Multiplayer
{
    internal static class MultiplayerNamespace
    {
    }
}

namespace GooglePlayGames.Native.Cwrapper
{
    internal static class CwrapperNamespace
    {
    }
}
