/*
 * Routes ad requests from game code to one of several ad service components set up in the Unity
 * inspector. Awake files the enabled AdServiceBase components in a dictionary keyed by their
 * ServiceType. LoadAd, isAdAvailable, ShowAd and HideBannerAd each resolve a service, using the
 * first enabled entry when given Noof, and then call the matching abstract method. The
 * interstitial and reward callbacks are stored on the manager and passed to the service only at
 * show time, so SetInterstitialCallback and SetRewardVideoCallback must be called before ShowAd
 * for them to take effect.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnityShared.Ads
{
	/// <summary>
	/// Result handed to a reward-video callback; a new instance reports Failed with an empty Type
	/// and zero Amount until a service fills it in.
	/// </summary>
	public class RewardVideoEventArgs : EventArgs
 	{
        public enum RewardResult
        {
	        Finished = 0,
	        Skipped = 1,
	        Failed = 2
        };
        
        public RewardResult Result = RewardResult.Failed;
        public string Type = string.Empty;
        public double Amount;
    };
	
    //Abstract class for ad services.
    //This is what gets reimplemented for each different ad serivce.
    public abstract class AdServiceBase : MonoBehaviour
    {

        /// <summary>
        /// Each subclass sets this in its constructor. AdManager.Awake uses it as the dictionary
        /// key, so if two enabled services share a value, Dictionary.Add throws.
        /// </summary>
        protected EAdService m_eService = EAdService.Noof;
	    public EAdService ServiceType
	    {
		    get { return m_eService; }
	    }
	    /// <summary>
	    /// Services that cannot report readiness inherit this false answer, which isAdAvailable
	    /// passes on for reward ads.
	    /// </summary>
	    public virtual bool isRewardVideoAvailable() { return false; }
	    
        public abstract void LoadBanner();
        public abstract void LoadInterstitial();
        public abstract void LoadRewardVideo();
        public abstract void ShowBanner(bool show);
        public abstract void ShowInterstitial(Action<EventArgs> callback);
        public abstract void ShowRewardVideo(Action<RewardVideoEventArgs> callback);
    }

    public class AdManager : MonoBehaviour
    {
	    /// <summary>
	    /// Order matters only for the default. When a call passes Noof, the service at index 0 is
	    /// used, and other entries are reached only by naming their EAdService.
	    /// </summary>
	    [Tooltip("Add enabled services to this list in order of decreasing preference. If multiple ad serices support a given ad type, we will use the one higher on this list.")]
		public List<AdServiceBase> m_tEnabledServices = new List<AdServiceBase>();
	    /// <summary>
	    /// Filled once in Awake from m_tEnabledServices, so later edits to the list add no entries
	    /// here.
	    /// </summary>
	    private Dictionary<EAdService, AdServiceBase> m_tAdServiceDictionary = new Dictionary<EAdService, AdServiceBase>();
	    /// <summary>
	    /// Set in Awake, so it is null until the component has woken and then points at the most
	    /// recently woken AdManager.
	    /// </summary>
	    public static AdManager Instance { get; private set; }
	    
	    /// <summary>
	    /// Held here and given to the service on each ShowAd; while it is null, the service has no
	    /// one to notify.
	    /// </summary>
	    private Action<EventArgs> m_tInterstitialCallback;
	    private Action<RewardVideoEventArgs> m_tRewardVideoCallback;
	    
		private void OnDestroy()
	    {
	    }

		private void Awake()
		{
			Instance = this;
			foreach (var service in m_tEnabledServices)
			{
				Debug.Log(string.Format("UnityShared.Ads: Adding service {0}.", service.ServiceType));
				m_tAdServiceDictionary.Add(service.ServiceType, service);
			}
		}

		private void Update()
	    {
	    }

	    public void SetBannerPosition(EBannerPosition position)
	    {
		    AdServiceBase service = null;
		    // Banner position is forwarded only to the GoogleAdMob service; if that service is not
		    // enabled, the call does nothing.
		    m_tAdServiceDictionary.TryGetValue(EAdService.GoogleAdMob, out service);
		    if (service != null)
			    (service as AdServiceGoogleAdMob).SetBannerPosition(position);
	    }

		public void SetInterstitialCallback(Action<EventArgs> callback)
		{
		    m_tInterstitialCallback = callback;
		}

		public void SetRewardVideoCallback(Action<RewardVideoEventArgs> callback)
		{
			m_tRewardVideoCallback = callback;
		}
							       
		/// <summary>
	    /// Requests an ad to be loaded into cache
	    /// </summary>
	    /// <param name="type">Type: Banner,Interstitial,Video, Reward</param>
	    /// <param name="service">Service:AdMob,UnityAds</param>
	    public void LoadAd(EAdType type, EAdService service = EAdService.Noof )
	    {
		    if (m_tEnabledServices.Count == 0)
		    {
			    Debug.Log("UnityShared.Ads: Could not show ad, no services enabled.");
			    return;
		    }
		    // Noof means no service was named, so the highest-preference enabled service is used.
		    // Example: with [UnityAds, GoogleAdMob] enabled, LoadAd(Reward) loads from UnityAds.
		    if (service == EAdService.Noof)
			    service = m_tEnabledServices[0].ServiceType;
		    
		    Debug.Log(string.Format("UnityShared.Ads: LoadAd({0}, {1}).", type, service));
		    
		    AdServiceBase adService = null;
		    // A service listed in the enum but absent from the enabled list leaves adService null
		    // here.
		    m_tAdServiceDictionary.TryGetValue(service, out adService);
		    if (adService == null)
		    {
			    Debug.Log(string.Format("UnityShared.Ads: Could not load ad, {0} service not supported.", service));
			    return;
		    }
		    // Types not listed here are ignored without a log.
		    switch (type)
		    {
			    case EAdType.Banner:
				    adService.LoadBanner();
				    break;
			    case EAdType.Interstital:
				    adService.LoadInterstitial();
				    break;
			    case EAdType.Reward:
				    adService.LoadRewardVideo();
				    break;
		    }
	    }
	    
	    public bool isAdAvailable(EAdType type, EAdService service = EAdService.Noof)
		{
		    if (m_tEnabledServices.Count == 0)
		    {
			    Debug.Log("UnityShared.Ads: Could not show ad, no services enabled.");
			    return false;
		    }
		    if (service == EAdService.Noof)
			    service = m_tEnabledServices[0].ServiceType;

		    AdServiceBase adService = null;
		    m_tAdServiceDictionary.TryGetValue(service, out adService);
		    if (adService == null)
		    {
			    Debug.Log(string.Format("UnityShared.Ads: ad is not availabe, {0} service not supported.", service));
			    return false;
		    }
		    // Only reward readiness is asked of the service; banners and interstitials report true
		    // without any check.
		    switch (type)
		    {
			    case EAdType.Banner:
				    Debug.Log("UnityShared.Ads: Function not supported for banner ads.");
					return true;
			    case EAdType.Interstital:
				    Debug.Log("UnityShared.Ads: Function not supported for interstital ads.");
					return true;
			    case EAdType.Reward:
				    return adService.isRewardVideoAvailable();
		    }
		    // Reached for any type not handled above.
		    return false;
	    }
	    
	    /// <summary>
	    /// Presents an ad to the user
	    /// </summary>
	    /// <param name="type">Type: Banner,Interstitial,Video, Reward</param>
	    /// <param name="service">Service:AdMob,UnityAds</param>
	    public bool ShowAd(EAdType type, EAdService service = EAdService.Noof)
	    {
		    if (m_tEnabledServices.Count == 0)
		    {
			    Debug.Log("UnityShared.Ads: Could not show ad, no services enabled.");
			    return false;
		    }
		    if (service == EAdService.Noof)
			    service = m_tEnabledServices[0].ServiceType;
		    
		    Debug.Log(string.Format("UnityShared.Ads: ShowAd({0}, {1}).", type, service));

		    AdServiceBase adService = null;
		    m_tAdServiceDictionary.TryGetValue(service, out adService);
		    if (adService == null)
		    {
			    Debug.Log(string.Format("UnityShared.Ads: Could not show ad, {0} service not supported.", service));
				return false;
		    }
		    switch (type)
		    {
			    case EAdType.Banner:
				    adService.ShowBanner(true);
				    break;
			    case EAdType.Interstital:
				    // The service receives whatever callback was last set and may keep it for its
				    // close or result handler.
				    adService.ShowInterstitial(m_tInterstitialCallback);
				    break;
			    case EAdType.Reward:
				    adService.ShowRewardVideo(m_tRewardVideoCallback);
				    break;
			    // Unhandled types return false without calling the service.
			    default:
				    return false;
		    }
		    return true;
	    }
	    
 		/// <summary>
 		/// Hides the banner through ShowBanner(false) on the resolved service. With nothing enabled
 		/// it returns silently, where the other entry points log.
 		/// </summary>
 		public void HideBannerAd(EAdService service = EAdService.Noof)
	    {
		    if (m_tEnabledServices.Count == 0)
		    {
			    return;
		    }
		    if (service == EAdService.Noof)
			    service = m_tEnabledServices[0].ServiceType;
		    
		    AdServiceBase adService = null;
		    m_tAdServiceDictionary.TryGetValue(service, out adService);
		    if (adService == null)
		    {
			    Debug.Log(string.Format("UnityShared.Ads: Could not show ad, {0} service not supported.", service));
				return;
		    }
			adService.ShowBanner(false);
	    }
    }
}
