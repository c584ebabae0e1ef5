// Stand-in for the AdMob SDK (GoogleMobileAds.Api ads): not the real SDK. Every load succeeds. As
// the SDK does, it reports on a later frame: a load completes on the next frame, a show plays its
// events on the frame after it.
using System;
using System.Collections;
using UnityEngine;

// The stand-in's loads never fail, so OnAdFailedToLoad is never raised.
#pragma warning disable CS0067

namespace GoogleMobileAds.Api
{
    public class BannerView
    {
        private readonly string m_sAdUnitId;
        private readonly AdPosition m_ePosition;
        private bool m_bDestroyed;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            m_sAdUnitId = adUnitId;
            m_ePosition = position;
        }

        public void LoadAd(AdRequest request)
        {
            Debug.Log("GoogleMobileAds: BannerView.LoadAd '" + m_sAdUnitId + "' at " + m_ePosition);
            AdRunner.Get().NextFrame(() =>
            {
                if (!m_bDestroyed)
                {
                    OnAdLoaded?.Invoke(this, EventArgs.Empty);
                }
            });
        }

        public void Destroy()
        {
            Debug.Log("GoogleMobileAds: BannerView.Destroy '" + m_sAdUnitId + "'");
            m_bDestroyed = true;
        }
    }

    /// <summary>
    /// What the interstitial and the rewarded video share: a load completes on the next frame; a
    /// show, when loaded, plays the ad on the frame after.
    /// </summary>
    public abstract class FullScreenAd
    {
        // An ad lives as long as its runner: after EngineHost.Reset a fresh one is made.
        internal readonly AdRunner m_tRunner = AdRunner.Get();
        private bool m_bLoaded;
        private string m_sAdUnitId;
        // A destroyed ad raises no more events.
        private protected bool m_bDestroyed;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdClosed;

        private protected void Load(string i_sAdUnitId)
        {
            m_sAdUnitId = i_sAdUnitId;
            Debug.Log("GoogleMobileAds: " + GetType().Name + ".LoadAd '" + m_sAdUnitId + "'");
            m_tRunner.NextFrame(() =>
            {
                if (!m_bDestroyed)
                {
                    m_bLoaded = true;
                    OnAdLoaded?.Invoke(this, EventArgs.Empty);
                }
            });
        }

        public bool IsLoaded()
        {
            return m_bLoaded;
        }

        /// <summary>
        /// Does nothing unless loaded. An ad is shown once.
        /// </summary>
        public void Show()
        {
            if (!m_bLoaded)
            {
                return;
            }
            Debug.Log("GoogleMobileAds: " + GetType().Name + ".Show '" + m_sAdUnitId + "'");
            m_bLoaded = false;
            m_tRunner.NextFrame(Play);
        }

        // The viewing, watched to the end.
        private protected virtual void Play()
        {
            if (!m_bDestroyed)
            {
                OnAdClosed?.Invoke(this, EventArgs.Empty);
            }
        }
    }

    public class InterstitialAd : FullScreenAd
    {
        private readonly string m_sAdUnitId;

        public InterstitialAd(string adUnitId)
        {
            m_sAdUnitId = adUnitId;
        }

        public void LoadAd(AdRequest request)
        {
            Load(m_sAdUnitId);
        }

        public void Destroy()
        {
            Debug.Log("GoogleMobileAds: InterstitialAd.Destroy '" + m_sAdUnitId + "'");
            m_bDestroyed = true;
        }
    }

    public class RewardBasedVideoAd : FullScreenAd
    {
        private static RewardBasedVideoAd s_tInstance;

        public event EventHandler<Reward> OnAdRewarded;

        private RewardBasedVideoAd()
        {
        }

        public static RewardBasedVideoAd Instance
        {
            get
            {
                if (s_tInstance == null || s_tInstance.m_tRunner == null)
                {
                    s_tInstance = new RewardBasedVideoAd();
                }
                return s_tInstance;
            }
        }

        public void LoadAd(AdRequest request, string adUnitId)
        {
            Load(adUnitId);
        }

        // Rewarded, then closed.
        private protected override void Play()
        {
            OnAdRewarded?.Invoke(this, new Reward { Type = "coins", Amount = 1 });
            base.Play();
        }
    }

    /// <summary>
    /// Runs the SDK's reports a frame later, on a hidden GameObject made when first needed.
    /// </summary>
    internal class AdRunner : MonoBehaviour
    {
        private static AdRunner s_tRunner;

        internal static AdRunner Get()
        {
            if (s_tRunner == null)
            {
                s_tRunner = new GameObject("GoogleMobileAds stand-in").AddComponent<AdRunner>();
            }
            return s_tRunner;
        }

        internal void NextFrame(Action i_tAction)
        {
            StartCoroutine(RunNextFrame(i_tAction));
        }

        private IEnumerator RunNextFrame(Action i_tAction)
        {
            yield return null;
            i_tAction();
        }
    }
}
