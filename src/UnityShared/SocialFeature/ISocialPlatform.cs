namespace UnityShared.SocialFeature
{
    /// <summary>
    /// Sets up one social platform's services.
    /// </summary>
    public interface ISocialPlatform
    {
        void Initialise();
    }
}
