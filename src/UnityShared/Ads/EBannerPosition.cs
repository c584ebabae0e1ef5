/*
 * Screen anchors a banner ad can be placed at.
 */
namespace UnityShared.Ads
{
    public enum EBannerPosition
    {
        Top,
        TopLeft,
        TopRight,
        Center,
        Bottom,
        BottomLeft,
        BottomRight
    }
}
