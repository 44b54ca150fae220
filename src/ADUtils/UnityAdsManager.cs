/*
 * Wraps the Unity Ads API for one rewarded placement. Initialize starts the service when the
 * platform supports it, and IsReady and ShowAd call it themselves if that has not happened yet.
 * ShowAd stores the caller's callback so that FinishAd can report whether the ad was watched to
 * the end.
 */
using UnityEngine;
using UnityEngine.Advertisements;

namespace ADUtils
{
    public class UnityAdsManager : MonoBehaviour
    {
        static string gameID = "YOUR_UNITY_ADS_GAME_ID";
        public static string placementId = "rewardedVideo";
		

        static bool bInitialized_ = false;
        static ADCallback cCallback_ = null;

        /// <summary>
        /// Leaves the flag false on unsupported platforms, so later IsReady and ShowAd calls keep
        /// retrying Initialize.
        /// </summary>
        public static void Initialize()
        {
            if (Advertisement.isSupported)
            {
                Advertisement.Initialize(gameID, false);
                bInitialized_ = true;
            }
        }

        static int nCount = 0;

        public static bool IsReady()
        {
            if (Advertisement.IsReady()) return true;
            if (!bInitialized_)
            {
                Debug.Log("UnityAds is not initialized");
                Initialize();
                return false;
            }
            return Advertisement.IsReady();
        }


        /// <summary>
        /// Does nothing when no ad is ready, so the callback is not invoked in that case.
        /// </summary>
        public static void ShowAd(ADCallback cCallback = null)
        {
            if (!bInitialized_)
            {
                Debug.Log("UnityAds is not initialized");
                Initialize();
            }

            if (Advertisement.IsReady())
            {
                cCallback_ = cCallback;
                Advertisement.Show(placementId, new ShowOptions { resultCallback = FinishAd });
            }
        }

        public static void FinishAd(ShowResult cResult)
        {
            if (cCallback_ != null)
            {
                cCallback_(cResult == ShowResult.Finished);
                cCallback_ = null;
            }
        }
    }

}
