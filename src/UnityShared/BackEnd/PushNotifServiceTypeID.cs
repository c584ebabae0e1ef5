namespace BackEnd
{
    /// <summary>
    /// The push notification services BackendServices can run.
    /// </summary>
    public enum PushNotifServiceTypeID
    {
        OneSignal
    }
}
