/*
 * Sets the ShowAdsBool preference to 2 on start. On the tenth Update it asks the AdmobAd instance
 * to load an interstitial, unless DisableAds is 1.
 */
using UnityEngine;

public class ShowAds : MonoBehaviour {
    private int tim;
    private bool StartAds;

    void Start()
    {
        PlayerPrefs.SetInt("ShowAdsBool", 2);
        StartAds = true;
    }
    void Update()
    {
        if (StartAds == true)
        {

            tim++;
            if (tim == 10)
            {

                //load ads

                tim = 0;
                // Clearing the flag means the load happens only once for each run of Start.
                StartAds = false;


                if (PlayerPrefs.GetInt("DisableAds") != 1)
                {
                    AdmobAd.Instance().LoadInterstitialAd();
                }
            }
        }
    }
}
