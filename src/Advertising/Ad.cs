/*
 * Wraps the advertising SDK in a lazily created singleton. Init must run first to register the
 * callbacks and start preloading. After that, CanShowAd checks whether an ad can be shown, and
 * ShowAd returns a task that the SDK's show-failed or close callback completes; the other
 * callbacks only log.
 */
using SelroVan;
using System.Threading.Tasks;
using UnityEngine;

namespace IL
{
    public class Ad : ASingleton<Ad>
    {
        private const string Ad_Id = "YOUR_AD_SCENE_ID";

        /// <summary>
        /// Pending result of the latest ShowAd call: set to false when showing fails or true when
        /// the ad closes, then cleared so later callbacks leave it alone.
        /// </summary>
        private TaskCompletionSource<bool> watchAd;

        public void Init()
        {
            AdSdk.Initialize("YOUR_APP_ID");
            AdSdk.PreloadAdSuccessCallback = msg =>
            {
                Debug.Log("PreloadAdSuccessCallback : " + msg);
            };
            AdSdk.PreloadAdFailedCallback = msg =>
            {
                Debug.Log("PreloadAdFailedCallback : " + msg);
            };
            AdSdk.InterstitialLoadedCallback = msg =>
            {
                Debug.Log("InterstitialLoadedCallback : " + msg);
            };
            AdSdk.InterstitialVideoLoadedCallback = msg =>
            {
                Debug.Log("InterstitialVideoLoadedCallback : " + msg);
            };
            AdSdk.AwardVideoLoadedCallback = msg =>
            {
                Debug.Log("AwardVideoLoadedCallback : " + msg);
            };
            AdSdk.AdShowSuccessCallback = (scene, msg) =>
            {
                Debug.Log("AdShow : " + scene + " SuccessCallback : " + msg);
            };
            AdSdk.AdShowFailedCallback = (scene, msg, err) =>
            {
                Debug.Log("AdShow : " + scene + " FailedCallback : " + msg + ", " + err);
                if (watchAd != null)
                {
                    watchAd.SetResult(false);
                    watchAd = null;
                }
            };
            AdSdk.AdCloseCallback = (scene, msg, award) =>
            {
                Debug.Log("AdClose : " + scene + " Callback : " + msg + " Award : " + award);
                if (watchAd != null)
                {
                    // Closing reports true whatever the award argument holds; the award is only
                    // logged.
                    watchAd.SetResult(true);
                    watchAd = null;
                }
            };
            AdSdk.AdClickCallback = (scene, msg) =>
            {
                Debug.Log("AdClick : " + scene + " Callback : " + msg);
            };
            // Preloading starts after every callback is assigned, so its outcome reaches the
            // handlers above.
            AdSdk.PreloadAd();
        }

        public bool CanShowAd()
        {
            return AdSdk.CouldShowAd(Ad_Id);
        }

        public Task<bool> ShowAd()
        {
            // The count rises before the SDK is asked to show anything, so it counts calls rather
            // than completed views.
            GameManager.Instance.GameData.GameRecordManager.WatchAdCount++;
            watchAd = new TaskCompletionSource<bool>();
            AdSdk.ShowAd(Ad_Id);
            return watchAd.Task;
        }
    }
}
