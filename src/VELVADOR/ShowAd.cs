/*
 * Loads an interstitial ad at start for non-premium players, initialising the AdMob wrapper with
 * the Amazon ID when the Amazon flag is set and with the Android ID otherwise.
 */
using UnityEngine;

namespace VELVADOR
{
    public class ShowAd : MonoBehaviour
    {

        public bool Amazon;
        public string InterstitialID_Android;
        public string InterstitialID_IOS;
        public string InterstitialID_Amazon;
        public string InterstitialID_WP8;

        void Start()
        {
            // Destroy takes effect at frame end, so a premium player's start stops here.
            if ( PlayerPrefs.GetInt("PREMIUMPREFIX") == 1 ) {
                Destroy(gameObject);
                return;
            }
            if ( Amazon ) {
                AdmobAd.Instance().Init(InterstitialID_Amazon);
            } else {
                AdmobAd.Instance().Init(InterstitialID_Android);
            }
            ShowAdMethod();
        }

        /// <summary>
        /// Public so a UI event can request another interstitial after Start has already
        /// initialised the ad wrapper with an ID.
        /// </summary>
        public void ShowAdMethod()
        {

            AdmobAd.Instance().LoadInterstitialAd();
        }
    }
}
