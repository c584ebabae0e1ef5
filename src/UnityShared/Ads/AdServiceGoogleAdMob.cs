/*
 * Serves banner, interstitial and reward video ads for AdManager through the Google Mobile Ads
 * plugin. Banners and interstitials are requested when shown. ShowBanner builds a new BannerView
 * at the position chosen by SetBannerPosition. ShowInterstitial creates an InterstitialAd whose
 * load event shows it and whose close event calls the stored callback. Reward videos use the
 * plugin's shared RewardBasedVideoAd, which LoadRewardVideo must load before ShowRewardVideo will
 * play it. The m_bRewardVideoRewarded flag links the reward and close handlers, so each viewing
 * reports once: Finished from the reward event, or the default Failed on a close without a reward.
 */
using System;
using GoogleMobileAds.Api;
using UnityEngine;

namespace UnityShared.Ads
{
    public class AdServiceGoogleAdMob : AdServiceBase
    {
	    public string m_iOSBannerAdID;
	    public string m_iOSInterstitialAdID;
	    public string m_iOSRewardAdID;
	    
	    public string m_AndroidBannerAdID;
	    public string m_AndroidInterstitialAdID;
	    public string m_AndroidRewardAdID;
	    
	    /// <summary>
	    /// Read only when a BannerView is constructed, so a new position applies from the next
	    /// ShowBanner(true), not to a banner already on screen.
	    /// </summary>
	    AdPosition m_tAdPosition;
		
		InterstitialAd m_tInterstitialAd;
		BannerView m_tBannerView;
		RewardBasedVideoAd m_tRewardVideoAd;
		Action<EventArgs> m_tInterstitialCallback;
		Action<RewardVideoEventArgs> m_tRewardVideoCallback;
		/// <summary>
		/// Cleared before each Show and set by the reward event; HandleOnRewardVideoClosed reads it
		/// so the same viewing is not reported twice.
		/// </summary>
		bool m_bRewardVideoRewarded;
	    
		private AdSize m_tAdSize = AdSize.SmartBanner;
	    
	    public AdServiceGoogleAdMob()
	    {
		    // Identifies this component to AdManager, which keys its dictionary on ServiceType.
		    m_eService = EAdService.GoogleAdMob;
	    }
		
		public void SetBannerPosition(EBannerPosition position)
		{
			// Each EBannerPosition maps to the AdPosition of the same name, and any other value
			// falls back to Center.
			switch (position)
			{
				case EBannerPosition.Bottom: 
					m_tAdPosition = AdPosition.Bottom;
					break;
				case EBannerPosition.BottomLeft: 
					m_tAdPosition = AdPosition.BottomLeft;
					break;
				case EBannerPosition.BottomRight: 
					m_tAdPosition = AdPosition.BottomRight;
					break;
				case EBannerPosition.Center: 
					m_tAdPosition = AdPosition.Center;
					break;
				case EBannerPosition.Top: 
					m_tAdPosition = AdPosition.Top;
					break;
				case EBannerPosition.TopLeft: 
					m_tAdPosition = AdPosition.TopLeft;
					break;
				case EBannerPosition.TopRight: 
					m_tAdPosition = AdPosition.TopRight;
					break;
				default:
					m_tAdPosition = AdPosition.Center;
					break;
			}
		}

        /// <summary>
        /// Empty because banners are requested inside ShowBanner(true).
        /// </summary>
        public override void LoadBanner()
        {
        }

        /// <summary>
        /// Empty because ShowInterstitial both requests the interstitial and, once it loads, shows
        /// it.
        /// </summary>
        public override void LoadInterstitial()
        {
        }
        
        public override void LoadRewardVideo()
        {
            string AdUnitId = m_AndroidRewardAdID;
			Debug.Log(string.Format("UnityShared.Ads: Loading reward video Ad '{0}'.", AdUnitId));
            
            // RewardBasedVideoAd.Instance is the plugin's single shared reward ad, so
            // isRewardVideoAvailable and ShowRewardVideo work on the same object loaded here.
            m_tRewardVideoAd = RewardBasedVideoAd.Instance;
            AdRequest request = new AdRequest.Builder().Build();
            m_tRewardVideoAd.LoadAd(request, AdUnitId);
            // These handlers only log; readiness is checked later through IsLoaded.
            m_tRewardVideoAd.OnAdLoaded += HandleOnAdLoaded;
            m_tRewardVideoAd.OnAdFailedToLoad += HandleOnAdFailedToLoad;
        }

		public override void ShowBanner(bool show)
	    {
		    if (show)
		    {
			    string AdUnitId = m_AndroidBannerAdID;
			    Debug.Log(string.Format("UnityShared.Ads: Showing banner Ad '{0}'.", AdUnitId));
			    
				// Each show creates a new BannerView; a banner already on screen is destroyed first.
				if (m_tBannerView != null)
					m_tBannerView.Destroy();
				m_tBannerView = new BannerView(AdUnitId, m_tAdSize, m_tAdPosition);
				AdRequest request = new AdRequest.Builder().Build();
				m_tBannerView.LoadAd(request);
				m_tBannerView.OnAdOpening += this.HandleOnAdOpening;
				m_tBannerView.OnAdLoaded += this.HandleOnAdLoaded;
				m_tBannerView.OnAdFailedToLoad += this.HandleOnAdFailedToLoad;
		    }
		    else
		    {
			    // Hiding destroys the view and clears the field, so the next show starts from a
			    // fresh request.
			    if (m_tBannerView != null)
			    {
				    m_tBannerView.Destroy();
				    m_tBannerView = null;
			    }
		    }
	    }

		public override void ShowInterstitial(Action<EventArgs> callback)
	    {
			// Stored for HandleOnInterstitialClosed, which fires only after the ad has been shown
			// and dismissed.
			m_tInterstitialCallback = callback;
		    
			string AdUnitId = m_AndroidInterstitialAdID;
			Debug.Log(string.Format("UnityShared.Ads: Showing interstitial Ad '{0}'.", AdUnitId));

			// The interstitial is shown once loaded; its close handler reports back to the caller.
			// An earlier interstitial is destroyed before it is replaced.
			if (m_tInterstitialAd != null)
				m_tInterstitialAd.Destroy();
			m_tInterstitialAd = new InterstitialAd(AdUnitId);
			AdRequest request = new AdRequest.Builder().Build();
			m_tInterstitialAd.LoadAd(request);
			m_tInterstitialAd.OnAdLoaded += this.HandleOnAdLoaded;
			// HandleOnInterstitialLoaded calls Show on the field, so it displays whichever
			// interstitial is current when the load event arrives.
			m_tInterstitialAd.OnAdLoaded += this.HandleOnInterstitialLoaded;
			m_tInterstitialAd.OnAdFailedToLoad += this.HandleOnAdFailedToLoad;
			m_tInterstitialAd.OnAdClosed += HandleOnInterstitialClosed;
	    }
	    
	    public override bool isRewardVideoAvailable()
	    {
		    // True only after LoadRewardVideo has fetched the shared instance and the plugin
		    // reports that an ad is loaded.
		    return m_tRewardVideoAd != null && m_tRewardVideoAd.IsLoaded();
	    }
	    
	    public override void ShowRewardVideo(Action<RewardVideoEventArgs> callback)
	    {
		    // Stored even when no ad is loaded; in that case this method does not call it.
		    m_tRewardVideoCallback = callback;

		    string AdUnitId = m_AndroidRewardAdID;
		    if (m_tRewardVideoAd != null && m_tRewardVideoAd.IsLoaded())
		    {
				Debug.Log(string.Format("UnityShared.Ads: Showing reward video Ad '{0}'.", AdUnitId));
			   // Cleared before Show, so a reward from an earlier viewing cannot suppress this
			   // viewing's close report.
			   m_bRewardVideoRewarded = false;
			   m_tRewardVideoAd.Show();
			   // Removing before adding keeps exactly one subscription of each handler on the
			   // shared instance, however many videos are shown. Removing a handler that is not
			   // attached has no effect.
			   m_tRewardVideoAd.OnAdClosed -= HandleOnRewardVideoClosed;
			   m_tRewardVideoAd.OnAdRewarded -= HandleOnRewardVideoRewarded;
			   m_tRewardVideoAd.OnAdClosed += HandleOnRewardVideoClosed;
			   m_tRewardVideoAd.OnAdRewarded += HandleOnRewardVideoRewarded;
		    }
		    else
		    {
				Debug.Log(string.Format("UnityShared.Ads: Failed to show reward video as it wasn't loaded. '{0}'.", AdUnitId));
			}
	    }
        
        public void HandleOnAdOpening(object sender, EventArgs args)
        {
            Debug.Log("UnityShared.Ads: OnAdOpening event received.");
        }

        public void HandleOnAdLoaded(object sender, EventArgs args)
        {
            Debug.Log("UnityShared.Ads: OnAdLoaded event received.");
        }

        public void HandleOnAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
        {
            Debug.Log("UnityShared.Ads: OnAdFailedToLoad event received. " + args.Message);
        }

	    /// <summary>
	    /// Wired only to interstitial load events, so reaching here means the current interstitial
	    /// can be displayed.
	    /// </summary>
	    public void HandleOnInterstitialLoaded(object sender, System.EventArgs e)
		{
			m_tInterstitialAd.Show();
		}

	    public void HandleOnInterstitialClosed(object sender, System.EventArgs e)
		{
	    	Debug.Log("UnityShared.Ads: HandleOnInterstitialClosed.");
		    // The callback receives an empty EventArgs, since closing is the only outcome
		    // reported.
		    if (m_tInterstitialCallback != null)
			    m_tInterstitialCallback(new EventArgs());
        }
        
        /// <summary>
        /// A close without a reward reports the default Failed result; a rewarded viewing has
        /// already reported Finished from the reward handler.
        /// </summary>
        public void HandleOnRewardVideoClosed(object sender, System.EventArgs e)
        {
    	    Debug.Log("UnityShared.Ads: HandleOnRewardVideoClosed.");
    	    if (m_tRewardVideoCallback != null && !m_bRewardVideoRewarded)
    	    {
    		    RewardVideoEventArgs data = new RewardVideoEventArgs();
    		    m_tRewardVideoCallback(data);
    	    }
        }
        
        /// <summary>
        /// Example: a reward with Type "coins" and Amount 5 reaches the callback as Finished,
        /// "coins", 5. The later close then reports nothing, because the flag is now true.
        /// </summary>
        public void HandleOnRewardVideoRewarded(object sender, Reward e)
        {
	        Debug.Log(string.Format("UnityShared.Ads: HandleOnRewardVideoRewarded. {0} {1}", e.Type, e.Amount));
			m_bRewardVideoRewarded = true;
			if (m_tRewardVideoCallback != null)
			{
				RewardVideoEventArgs data = new RewardVideoEventArgs();
				data.Result = RewardVideoEventArgs.RewardResult.Finished;
				data.Type = e.Type;
				data.Amount = e.Amount;
				m_tRewardVideoCallback(data);
			}
		}
    }
}
