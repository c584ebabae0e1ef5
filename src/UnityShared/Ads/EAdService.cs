/*
 * Ad networks an ad can be loaded from or shown through.
 */
namespace UnityShared.Ads
{
    public enum EAdService
    {
        Noof,
        GoogleAdMob,
        UnityAds
    }
}
