// Stand-in for the Telrolin ads plugin (Telrolin.Plugins.Ads): keeps banner and interstitial state
// and prints what it would show; nothing is shown once ad usage is off. Not the real ad service.
using UnityEngine;

namespace Telrolin.Plugins.Ads
{
    public class AdsController
    {
        static AdsController instance;
        public static AdsController Instance { get { return instance ?? (instance = new AdsController()); } }

        bool usageEnabled = true;
        bool interstitialShown;

        public bool BannerAdIsLoaded { get; private set; }

        public void SetUsegeStatus(bool enabled)
        {
            usageEnabled = enabled;
            if (!enabled) HideBannerAd();
        }

        public void ShowBannerAd(bool show)
        {
            if (!usageEnabled || !show || BannerAdIsLoaded) return;
            BannerAdIsLoaded = true;
            Debug.Log("Ad: banner shown");
        }

        public void HideBannerAd()
        {
            if (!BannerAdIsLoaded) return;
            BannerAdIsLoaded = false;
            Debug.Log("Ad: banner hidden");
        }

        /// <summary>One interstitial until the flag is reset.</summary>
        public void ShowInterstatialAd()
        {
            if (!usageEnabled || interstitialShown) return;
            interstitialShown = true;
            Debug.Log("Ad: interstitial shown");
        }

        public void ResetShowInterstitialFlag() { interstitialShown = false; }
    }
}
