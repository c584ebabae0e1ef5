namespace UnityShared.Analytics
{
	/// <summary>
	/// What FlurryUnityBridge.AppStarted connects with.
	/// </summary>
	public class FlurryConnectionSettings
	{
		public string m_apiKey;
	}
}
