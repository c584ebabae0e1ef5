/*
 * Shows Unity Ads placements for AdManager, playing "video" as interstitials and "rewardedVideo"
 * as reward ads. Each show first asks Advertisement.IsReady, then stores the caller's callback and
 * passes a result handler in ShowOptions. That handler turns the ShowResult into a call to the
 * stored callback. The load methods do nothing and banners only log, because readiness is left to
 * the Advertisement API.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;

namespace UnityShared.Ads
{
    public class AdServiceUnityAds : AdServiceBase
    {
		Action<EventArgs> m_tInterstitialCallback;
		Action<RewardVideoEventArgs> m_tRewardVideoCallback;

	    private Action<ShowResult> m_tCallback;
	    
	    public AdServiceUnityAds()
	    {
		    m_eService = EAdService.UnityAds;
	    }
	    
        /// <summary>
        /// Empty, like the other loads, because readiness is queried from Advertisement.IsReady at
        /// show time.
        /// </summary>
        public override void LoadBanner()
        {
        }

        public override void LoadInterstitial()
        {            
        }
        
        public override void LoadRewardVideo()
        {            
        }

        public override void ShowBanner(bool show)
        {
			// Banners are unsupported, so the ShowBanner(false) from HideBannerAd also only logs.
			Debug.Log(string.Format("UnityShared.Ads: UnityAds does not support banner ads."));
		}

		public override void ShowInterstitial(Action<EventArgs> callback)
	    {
		    if (Advertisement.IsReady("video"))
		    {
			    // The callback is stored only when an ad is ready; if it is not ready the caller
			    // is called back at once.
			    m_tInterstitialCallback = callback;

			    var options = new ShowOptions
			    {
				    resultCallback = HandShowResultInterstitial
			    };
					          
			    Advertisement.Show("video", options);
		    }
		    else
		    {
				Debug.Log(string.Format("UnityShared.Ads: Failed to show interstitial as it wasn't ready."));
				if (callback != null)
					callback(new EventArgs());
		    }
	    }
	    
	    public override bool isRewardVideoAvailable()
	    {
		    return Advertisement.IsReady("rewardedVideo");
	    }

	    public override void ShowRewardVideo(Action<RewardVideoEventArgs> callback)
	    {
		    // Unlike the interstitial path, a placement that is not ready leaves the callback
		    // neither stored nor called.
		    if (Advertisement.IsReady("rewardedVideo"))
		    {
			    m_tRewardVideoCallback = callback;

			    var options = new ShowOptions
			    {
				    resultCallback = HandShowResultRewardVideo
			    };
			          
			    Advertisement.Show("rewardedVideo", options);
		    }
		    else
		    {
				Debug.Log(string.Format("UnityShared.Ads: Failed to show reward video as it wasn't ready."));
		    }
	    }
	    
        void HandShowResultInterstitial(ShowResult i_tResult)
        {
            Debug.Log(string.Format("UnityShared.Ads: HandShowResultInterstitial.")); 
            // Every ShowResult, including Skipped and Failed, reports the same empty EventArgs.
            if (m_tInterstitialCallback != null)
	            m_tInterstitialCallback(new EventArgs());
        }
		
        void HandShowResultRewardVideo(ShowResult i_tResult)
        {
	        Debug.Log(string.Format("UnityShared.Ads: HandShowResultRewardVideo.")); 
			if (m_tRewardVideoCallback != null)
	        {
		        RewardVideoEventArgs data = new RewardVideoEventArgs();
				// Example: a Skipped result becomes RewardResult.Skipped, and any ShowResult not
				// listed keeps the Failed default.
				switch (i_tResult)
		        {
			        case ShowResult.Finished:
				        data.Result = RewardVideoEventArgs.RewardResult.Finished;
				        break;
					case ShowResult.Skipped:
						data.Result = RewardVideoEventArgs.RewardResult.Skipped;
						break;
					case ShowResult.Failed:
						data.Result = RewardVideoEventArgs.RewardResult.Failed;
						break;
		         }
		        m_tRewardVideoCallback(data);
		    }
		}
    }
}
