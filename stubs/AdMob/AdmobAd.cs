// Stand-in for the AdMob plug-in (an ad service, not rebuilt): logs and counts what it was asked for.
using UnityEngine;

public class AdmobAd
{
    private static AdmobAd instance;

    public string AdUnitId;
    public int InterstitialsLoaded;

    public static AdmobAd Instance()
    {
        if (instance == null)
            instance = new AdmobAd();
        return instance;
    }

    public void Init(string adUnitId)
    {
        Debug.Log("AdMob: init " + adUnitId);
        AdUnitId = adUnitId;
    }

    public void LoadInterstitialAd()
    {
        Debug.Log("AdMob: load interstitial");
        InterstitialsLoaded++;
    }
}
