namespace UnityShared.Analytics
{
	/// <summary>
	/// Hears each event once it is built, before it is sent.
	/// </summary>
	public interface IAnalyticEventBuildListener
	{
		void AnalyticEventWasBuilt(AnalyticEvent i_eventData);
	}
}
