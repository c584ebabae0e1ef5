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

    public class InterstitialAd
    {
        private readonly string m_sAdUnitId;
        private bool m_bLoaded;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdClosed;

        public InterstitialAd(string adUnitId)
        {
            m_sAdUnitId = adUnitId;
        }

        public void LoadAd(AdRequest request)
        {
            Debug.Log("GoogleMobileAds: InterstitialAd.LoadAd '" + m_sAdUnitId + "'");
            AdRunner.Get().NextFrame(() =>
            {
                m_bLoaded = true;
                OnAdLoaded?.Invoke(this, EventArgs.Empty);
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
            Debug.Log("GoogleMobileAds: InterstitialAd.Show '" + m_sAdUnitId + "'");
            m_bLoaded = false;
            AdRunner.Get().NextFrame(() => OnAdClosed?.Invoke(this, EventArgs.Empty));
        }
    }

    public class RewardBasedVideoAd
    {
        private static RewardBasedVideoAd s_tInstance;
        // The instance lives as long as its runner: after EngineHost.Reset a fresh one is made.
        private readonly AdRunner m_tRunner;
        private bool m_bLoaded;
        private string m_sAdUnitId;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<Reward> OnAdRewarded;

        private RewardBasedVideoAd()
        {
            m_tRunner = AdRunner.Get();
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
            m_sAdUnitId = adUnitId;
            Debug.Log("GoogleMobileAds: RewardBasedVideoAd.LoadAd '" + adUnitId + "'");
            m_tRunner.NextFrame(() =>
            {
                m_bLoaded = true;
                OnAdLoaded?.Invoke(this, EventArgs.Empty);
            });
        }

        public bool IsLoaded()
        {
            return m_bLoaded;
        }

        /// <summary>
        /// Does nothing unless loaded. The video is watched to the end: rewarded, then closed.
        /// </summary>
        public void Show()
        {
            if (!m_bLoaded)
            {
                return;
            }
            Debug.Log("GoogleMobileAds: RewardBasedVideoAd.Show '" + m_sAdUnitId + "'");
            m_bLoaded = false;
            m_tRunner.NextFrame(() =>
            {
                OnAdRewarded?.Invoke(this, new Reward { Type = "coins", Amount = 1 });
                OnAdClosed?.Invoke(this, EventArgs.Empty);
            });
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
