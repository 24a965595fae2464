// Stand-in for the Supersonic ads plug-in (an ad service, not rebuilt): a shown rewarded video or offer wall raises its
// credited event once.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class SupersonicEvents
{
    public static event Action<int> onRVAdCreditedEvent;
    public static event Action<Dictionary<string, object>> onOWAdCreditedEvent;

    internal static void RewardedVideoCredited(int amount)
    {
        if (onRVAdCreditedEvent != null)
            onRVAdCreditedEvent(amount);
    }

    internal static void OfferWallCredited(Dictionary<string, object> credits)
    {
        if (onOWAdCreditedEvent != null)
            onOWAdCreditedEvent(credits);
    }
}

public static class Supersonic
{
    public static void init()
    {
        Debug.Log("Supersonic: init");
    }

    public static void initRewardedVideo(string appKey, string userId)
    {
        Debug.Log("Supersonic: rewarded video for " + userId);
    }

    public static void showRewardedVideo()
    {
        // Credits 1 at once with no video shown; the real plug-in credits only after a video is
        // watched.
        SupersonicEvents.RewardedVideoCredited(1);
    }

    public static void showOfferWall(string appKey, string userId, Dictionary<string, object> parameters)
    {
        SupersonicEvents.OfferWallCredited(new Dictionary<string, object> { { "credits", 1 } });
    }
}
