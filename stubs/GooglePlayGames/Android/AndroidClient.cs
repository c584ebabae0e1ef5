// Stand-in for the Play Games plugin: the Android side of the native client. With no Android
// platform here it holds nothing.
namespace GooglePlayGames.Android
{
    public class AndroidClient
    {
    }
}
