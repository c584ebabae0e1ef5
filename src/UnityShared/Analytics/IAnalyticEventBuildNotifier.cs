namespace UnityShared.Analytics
{
	/// <summary>
	/// Tells its registered listeners, each under its own ID, about every built event.
	/// </summary>
	public interface IAnalyticEventBuildNotifier
	{
		void Register_AnalyticEventBuildListener(string i_listenerUID, IAnalyticEventBuildListener i_listenerToRegister);
		void Unregister_AnalyticEventBuildListener(string i_listenerUID);
		void NotifyAll_AnalyticEventBuildListeners(AnalyticEvent i_eventData);
	}
}
