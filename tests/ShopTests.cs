/*
 * Drives the shop, special-offer, billing, ad, cross-promo and reward components through scripted
 * scenes and checks what they visibly do. Most tests build their objects inside Scene, then move
 * the host on by frames or seconds before asserting. The failed counter collects callbacks from a
 * static purchase-failure event, so each test that subscribes removes its handler again in a
 * finally block. Billing supplies a two-item catalogue that several tests share, and Until polls
 * the host for results that arrive from a local ad server.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using VELVADOR;
using Xunit;

public class ShopTests : EngineTest
{
    /// <summary>
    /// Number of purchase-failure callbacks seen; xUnit builds a new class instance for each test,
    /// so it starts at zero in each.
    /// </summary>
    private int failed;

    /// <summary>
    /// Index 0 is the pack that adds 10 and index 1 is the ad buyout; store button indices and the
    /// paid-purchase checks rely on this order.
    /// </summary>
    private static UnibillerManager Billing()
    {
        UnibillerManager billing = Make<UnibillerManager>();
        billing.PurchaseItems = new[]
        {
            new PurchaseItem { ID = "com.velvador.starpack", AmountToAdd = 10 },
            new PurchaseItem { ID = "com.velvador.adbuyout", AdBuyout = true }
        };
        return billing;
    }

    /// <summary>
    /// Matches the failure event's signature; the item is ignored because the tests only compare
    /// counts.
    /// </summary>
    private void CountFailed(PurchasableItem item)
    {
        failed++;
    }

    [Fact]
    public void StoreScalesInTakesOnePurchaseAtATimeAndScalesOut()
    {
        Store store = null;
        Scene("MainMenu", () =>
        {
            UnibillerManager billing = Billing();
            store = Make<Store>();
            store.Manager = billing;
            store.Items = billing.PurchaseItems;
            store.AnimationSpeed = 5f;
            store.BlurObject = new GameObject("Blur");
        });
        // The event is static, so the subscription would outlive this test instance unless it is
        // removed in the finally block.
        Unibiller.onPurchaseFailed += CountFailed;
        try
        {
            // After the first press the store is expected at full scale with the blur shown, and
            // no failure has been reported two seconds later.
            store.BtnHandler(0);
            Host.Seconds(2f);
            Assert.Equal(0, failed);
            Assert.True(store.transform.localScale == Vector3.one && store.BlurObject.activeSelf);
            // Two presses in the same frame produce a single failure, so only one purchase is
            // taken at a time; the later press on its own produces the second.
            store.BtnHandler(0);
            store.BtnHandler(1);
            Host.Frame();
            Assert.Equal(1, failed);
            store.BtnHandler(1);
            Host.Frame();
            Assert.Equal(2, failed);
        }
        finally
        {
            Unibiller.onPurchaseFailed -= CountFailed;
        }
        // Dismiss hides the blur at once, while the object itself only goes inactive after the
        // five seconds given for scaling out.
        store.Dismiss();
        Assert.False(store.BlurObject.activeSelf);
        Host.Seconds(5f);
        Assert.False(store.gameObject.activeSelf);
    }

    [Fact]
    public void SpecialOfferShowsAtItsThresholdsAndTheResultReEnablesBuying()
    {
        SpecialOffer offer = null;
        Scene("MainMenu", () =>
        {
            UnibillerManager billing = Billing();
            offer = Make<SpecialOffer>();
            offer.Manager = billing;
            offer.Items = billing.PurchaseItems;
            offer.OfferBtns = new[] { Make<Button>(), Make<Button>() };
            foreach (Button button in offer.OfferBtns)
                button.gameObject.SetActive(false);
            // With these thresholds, the third currency trigger and the second levels-completed
            // trigger are the ones that show a button.
            offer.CurrencyAmountToTrigger = 3;
            offer.LevelsCompletedAmountToTrigger = 2;
        });
        Host.Frame();
        Unibiller.onPurchaseFailed += CountFailed;
        try
        {
            offer.OfferTrigger(SpecialOffer.OfferTriggerType.CURRENCY);
            offer.OfferTrigger(SpecialOffer.OfferTriggerType.CURRENCY);
            Assert.DoesNotContain(offer.OfferBtns, b => b.gameObject.activeSelf);
            offer.OfferTrigger(SpecialOffer.OfferTriggerType.CURRENCY);
            Button shown = Assert.Single(offer.OfferBtns, b => b.gameObject.activeSelf);
            // A double press hides the shown button at once and yields one failure after a frame,
            // so the second press starts no further purchase.
            offer.BtnHandler();
            offer.BtnHandler();
            Assert.False(shown.gameObject.activeSelf);
            Host.Frame();
            Assert.Equal(1, failed);

            // Once that failure has come back, buying works again: the levels-completed button
            // appears and a press gives a second failure.
            offer.OfferTrigger(SpecialOffer.OfferTriggerType.LEVELSCOMPLETED);
            Assert.DoesNotContain(offer.OfferBtns, b => b.gameObject.activeSelf);
            offer.OfferTrigger(SpecialOffer.OfferTriggerType.LEVELSCOMPLETED);
            Assert.Single(offer.OfferBtns, b => b.gameObject.activeSelf);
            offer.BtnHandler();
            Host.Frame();
            Assert.Equal(2, failed);
        }
        finally
        {
            Unibiller.onPurchaseFailed -= CountFailed;
        }
    }

    [Fact]
    public void PaidPurchasesAddStarsOrBuyOutTheAds()
    {
        GameManager game = null;
        StarManager stars = null;
        UnibillerManager billing = null;
        Scene("MainMenu", () =>
        {
            game = Make<GameManager>("GameManager");
            stars = Make<StarManager>();
            billing = Billing();
        });
        List<string> reported = new List<string>();
        // Each report records the paid flag and the item ID, so the final check covers both the
        // order and the paid value.
        billing.OnReceivePurchaseState += (paid, id) => reported.Add(paid + " " + id);
        Host.Frame();
        // AnswerPaid is static, so the finally block resets it and later tests get unpaid answers
        // again.
        Unibiller.AnswerPaid = true;
        try
        {
            // The pack adds its AmountToAdd of 10 stars and leaves the account non-premium; the
            // buyout then sets premium and adds no stars.
            Unibiller.initiatePurchase("com.velvador.starpack", "");
            Host.Frame();
            Assert.Equal(10, stars.Stars);
            Assert.False(game.PremiumAccount);
            Unibiller.initiatePurchase("com.velvador.adbuyout", "");
            Host.Frame();
            Assert.True(game.PremiumAccount);
            Assert.Equal(10, stars.Stars);
        }
        finally
        {
            Unibiller.AnswerPaid = false;
        }
        Assert.Equal(new[] { "True com.velvador.starpack", "True com.velvador.adbuyout" }, reported);
    }

    [Fact]
    public void AnUnpaidPurchaseReportsBackAndWithoutAnInventoryBillingIsOff()
    {
        StarManager stars = Make<StarManager>();
        UnibillerManager billing = Billing();
        List<string> reported = new List<string>();
        billing.OnReceivePurchaseState += (paid, id) => reported.Add(id);
        Host.Frame();
        // With AnswerPaid false the purchase is still reported back by ID, but no stars are added.
        Unibiller.initiatePurchase("com.velvador.starpack", "");
        Host.Frame();
        Assert.Equal(new[] { "com.velvador.starpack" }, reported);
        Assert.Equal(0, stars.Stars);

        // Clearing the inventory resource makes a newly made manager deactivate its own game
        // object.
        Resources.loaded["unibillInventory.json"] = null;
        Assert.False(Make<UnibillerManager>().gameObject.activeSelf);
    }

    [Fact]
    public void ShowAdLoadsAnInterstitialUnlessThePlayerIsPremium()
    {
        AdmobAd ads = AdmobAd.Instance();
        // The interstitial counter is read from AdmobAd.Instance(), so the test measures the rise
        // from this starting value instead of an absolute count.
        int loaded = ads.InterstitialsLoaded;
        Make<ShowAd>().InterstitialID_Android = "android-interstitial";
        Host.Frame();
        Assert.Equal(loaded + 1, ads.InterstitialsLoaded);
        Assert.Equal("android-interstitial", ads.AdUnitId);

        // With the premium preference set, no further interstitial loads and the component is
        // destroyed; Unity's overloaded == reports a destroyed object as null.
        PlayerPrefs.SetInt("PREMIUMPREFIX", 1);
        ShowAd premium = Make<ShowAd>();
        Host.Frame();
        Assert.Equal(loaded + 1, ads.InterstitialsLoaded);
        Assert.True(premium == null);
    }

    [Fact]
    public void ShowAdsWaitsTenFramesUnlessAdsAreDisabled()
    {
        AdmobAd ads = AdmobAd.Instance();
        int loaded = ads.InterstitialsLoaded;
        Make<ShowAds>();
        // Nine frames are too few; within the next twenty the single interstitial has loaded.
        Host.Frames(9);
        Assert.Equal(loaded, ads.InterstitialsLoaded);
        Host.Frames(20);
        Assert.Equal(loaded + 1, ads.InterstitialsLoaded);
        PlayerPrefs.SetInt("DisableAds", 1);
        Make<ShowAds>();
        Host.Frames(20);
        Assert.Equal(loaded + 1, ads.InterstitialsLoaded);
    }

    [Fact]
    public void CrossPromoShowsTheBannerAndAClickOpensItsWebLinkOnly()
    {
        // The default proxy and standard error are process-wide, so both are saved here and
        // restored in the finally block.
        IWebProxy proxy = HttpClient.DefaultProxy;
        TextWriter error = Console.Error;
        StringWriter log = new StringWriter();
        using (AdServer server = new AdServer())
        {
            try
            {
                // HttpClient requests that use the default proxy now go to the local server, which
                // answers the promo's banner and link requests.
                HttpClient.DefaultProxy = new WebProxy(server.Url);
                CrossPromo promo = null;
                Scene("MainMenu", () =>
                {
                    promo = Make<RawImage>().gameObject.AddComponent<CrossPromo>();
                    promo.tempmat = new Material();
                });
                RawImage image = promo.GetComponent<RawImage>();
                // The image stays disabled until the banner arrives; its 200-pixel width and the
                // texture shared with tempmat show the downloaded banner was applied.
                Assert.False(image.enabled);
                Until(() => image.enabled);
                Assert.Equal(200, image.texture.width);
                Assert.Same(image.texture, promo.tempmat.mainTexture);
                promo.Click();
                Until(() => Host.OpenedUrls.Count > 0);
                Assert.Equal(new[] { server.Link }, Host.OpenedUrls);

                // A reply that is not an absolute web link is not opened.
                server.Link = "javascript:alert(1)";
                // Standard error is captured so the test can wait for the rejected click's log
                // line, the only sign that the click was handled.
                Console.SetError(log);
                promo.Click();
                Until(() => log.ToString().Contains("Click: javascript:alert(1)"));
                Assert.Single(Host.OpenedUrls);
            }
            finally
            {
                HttpClient.DefaultProxy = proxy;
                Console.SetError(error);
            }
        }
    }

    /// <summary>
    /// Polls up to 500 times, advancing one frame and sleeping 10 ms each round, about five seconds
    /// of waiting in all; the closing assert fails the test if done never turned true.
    /// </summary>
    private static void Until(Func<bool> done)
    {
        for (int i = 0; i < 500 && !done(); i++)
        {
            Host.Frame();
            Thread.Sleep(10);
        }
        Assert.True(done());
    }

    [Fact]
    public void RewardedVideoAndOfferWallCreditsAddStarsWhileEnabled()
    {
        StarManager stars = Make<StarManager>();
        SuperSonicBehaviour supersonic = Make<SuperSonicBehaviour>();
        supersonic.CreditsToGiveForFreeVideo = 3;
        supersonic.CreditsToGiveForOfferWall = 5;
        Host.Frame();
        // Each rewarded video adds 3 stars and each offer wall 5, giving 3 and then 8; once the
        // component is disabled, a video adds nothing.
        supersonic.ShowRewardedVideo();
        Assert.Equal(3, stars.Stars);
        supersonic.ShowOfferWall();
        Assert.Equal(8, stars.Stars);
        supersonic.enabled = false;
        supersonic.ShowRewardedVideo();
        Assert.Equal(8, stars.Stars);
    }
}
