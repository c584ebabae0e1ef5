// Stand-in for the Play Games plugin: its debug log.
namespace GooglePlayGames.OurUtils
{
    public static class Logger
    {
        public static bool DebugLogEnabled { get; set; }

        public static void d(string i_msg)
        {
            if (DebugLogEnabled)
            {
                UnityEngine.Debug.Log("[Play Games Plugin] " + i_msg);
            }
        }
    }
}
