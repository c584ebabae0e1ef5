/*
 * The kinds of ad: banner, interstitial and rewarded video.
 */
namespace UnityShared.Ads
{
    public enum EAdType
    {
        Banner,
        Interstital,
        Reward
    }
}
