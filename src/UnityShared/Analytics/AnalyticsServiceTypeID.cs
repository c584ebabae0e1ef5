/*
 * Analytics services BackendServices can run; None sends no events.
 */
namespace UnityShared.Analytics
{
	public enum AnalyticsServiceTypeID
	{
		None,
		UnityAnalytics,
		Flurry
	}
}
