// Stand-in for the Unity Ads SDK (UnityEngine.Advertisements): not the real SDK. A placement is
// ready and a show ends Finished unless a test sets otherwise; the result comes back at once.
using System;
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        private static readonly HashSet<string> s_tNotReady = new HashSet<string>();
        private static ShowResult s_eShowResult = ShowResult.Finished;

        public static bool IsReady(string placementId)
        {
            return !s_tNotReady.Contains(placementId);
        }

        /// <summary>
        /// A placement that is not ready ends Failed.
        /// </summary>
        public static void Show(string placementId, ShowOptions showOptions)
        {
            ShowResult eResult = IsReady(placementId) ? s_eShowResult : ShowResult.Failed;
            Debug.Log("Advertisement.Show " + placementId + ": " + eResult);
            showOptions?.resultCallback?.Invoke(eResult);
        }

        /// <summary>
        /// Stand-in only (tests): whether a placement has an ad ready.
        /// </summary>
        public static void SetReady(string i_placement, bool i_ready)
        {
            if (i_ready)
            {
                s_tNotReady.Remove(i_placement);
            }
            else
            {
                s_tNotReady.Add(i_placement);
            }
        }

        /// <summary>
        /// Stand-in only (tests): how the next shows end.
        /// </summary>
        public static void SetShowResult(ShowResult i_result)
        {
            s_eShowResult = i_result;
        }

        internal static void ResetControls()
        {
            s_tNotReady.Clear();
            s_eShowResult = ShowResult.Finished;
        }
    }
}
