/*
 * These tests drive the menu's daily reward, its get-coins panel, the store and the ads. Each test
 * calls the Menu, Pref, Saved and Logged helpers from the other part of MenuTests, so it starts on
 * a new engine and data folder. Coins are checked twice: in the prefs and in the player.cube save
 * that Saved reads back. Ad and store outcomes are set and read through static state on
 * Advertisement, Advertisement.Banner and UnityPurchasing.controller.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

// Daily rewards, get coins, purchases and ads from the menu (jobs 19, 20, 21, 22).
public partial class MenuTests
{
    // The menu on a day whose last visit was daysAgo (-1: never) with the given streak.
    static Rewards Reward(int daysAgo, int streak)
    {
        // Menu first stores today as "Time", then runs this action, which overwrites it. The menu
        // therefore starts as if last visited daysAgo days back, and "0" gives no earlier date.
        // Each call loads a new data folder, so coins never carry over from an earlier call.
        Menu(() => { PlayerPrefs.SetString("Time", daysAgo < 0 ? "0" : Day(daysAgo)); PlayerPrefs.SetInt("Streak", streak); });
        return Game.Find<Rewards>("Rewards");
    }
    static GetCoins Open()
    {
        // AddCoins on the spinning coin opens the panel, and one frame is run before the panel is
        // looked up by name.
        Game.Find<coinRotate>("Coin").AddCoins();
        Engine.Step();
        return Game.Find<GetCoins>("Get Coins");
    }
    /// <summary>
    /// Searches only the direct children of c, by name. First throws if no child has that name.
    /// </summary>
    static GameObject Child(Component c, string name) => c.transform.Cast<Transform>().First(t => t.name == name).gameObject;
    static Text Description(GetCoins g) => Child(g, "Description").GetComponent<Text>();
    /// <summary>
    /// Reads the product from the controller that the Purchaser's store set up, so a menu must be
    /// loaded first.
    /// </summary>
    static Product Product(string id) => UnityPurchasing.controller.products.WithID(id);

    [Fact]
    public void TheNextDayPaysTheStreaksCoinsSavedAndColoursOnePanelPerDay()
    {
        // Yesterday with a streak of 2: the streak becomes 3 and pays the fourth amount of 5, 10,
        // 15, 20, 30, 40, 60, which is 20.
        var r = Reward(1, 2);
        Assert.Equal(3, Pref("Streak"));
        Assert.Equal(20, Pref("Coins"));
        Assert.Equal(20, Saved().coins);
        Assert.True(r.mainPanel.activeSelf);
        Assert.Equal("You earned x20 coins!", r.text.text);
        var days = r.GetComponentsInChildren<RewardsPanel>();
        Assert.Equal(new[] { 5, 10, 15, 20, 30, 40, 60 }, days.Select(d => d.amount));
        Assert.Equal("Day 4:\nx20", days[3].AmountText.text);
        var colours = days.Select(d => d.GetComponent<Image>().color).ToArray();
        // Earlier days have red at 147/255, and today has no red but some green. Later days have r
        // + g + b equal to 3, which is white.
        for (int i = 0; i < 3; i++) Assert.Equal(147 / 255f, colours[i].r, 3);
        Assert.True(colours[3].r == 0 && colours[3].g > 0);
        Assert.All(colours.Skip(4), c => Assert.Equal(1f, c.r + c.g + c.b - 2));
        // Closing the panel stamps today, in ToBinary form, as the new "Time".
        r.Ok();
        Assert.False(r.mainPanel.activeSelf);
        Assert.Equal(DateTime.Today.ToBinary().ToString(), PlayerPrefs.GetString("Time"));
    }

    [Fact]
    public void FirstDayMissedDayLastDayAndWrapStartOrEndTheStreakAndTheSameDayPaysNothing()
    {
        // No earlier visit: the streak is 0 and the first day's 5 coins are paid. The text only
        // has to end with the earned line.
        var r = Reward(-1, 0);
        Assert.Equal((0, 5), (Pref("Streak"), Pref("Coins")));
        Assert.EndsWith("You earned x5 coins!", r.text.text);
        // Three days away breaks a streak of 4, which goes back to 0 with 5 coins.
        r = Reward(3, 4);
        Assert.Equal((0, 5), (Pref("Streak"), Pref("Coins")));
        Assert.Equal("Streak lost :( You earned x5 coins!", r.text.text);
        // A streak of 5 from yesterday reaches 6 and pays the last amount, 60. From 6, the next
        // day wraps to 0 and pays 5.
        r = Reward(1, 5);
        Assert.Equal((6, 60), (Pref("Streak"), Pref("Coins")));
        Assert.Equal("Streak complete! You earned x60 coins!", r.text.text);
        r = Reward(1, 6);
        Assert.Equal((0, 5), (Pref("Streak"), Pref("Coins")));
        Assert.Equal("You earned x5 coins!", r.text.text);

        // On the same day nothing is paid, and the panel stays shut until Button opens it.
        // Statuses are 1 for the three days done, 2 for today's fourth day and 0 for the rest.
        r = Reward(0, 3);
        Assert.Equal((3, 0), (Pref("Streak"), Pref("Coins")));
        Assert.False(r.mainPanel.activeSelf);
        r.Button();
        Assert.True(r.mainPanel.activeSelf);
        Assert.Equal("Come back tomorrow to earn a reward.", r.text.text);
        Assert.Equal(new[] { 1, 1, 1, 2, 0, 0, 0 }, r.GetComponentsInChildren<RewardsPanel>().Select(d => d.status));
    }

    [Fact]
    public void AWatchedAdPays15SavedAndTheOfferHidesAfter5ADayUntilCoinRotateResetsTheCount()
    {
        Menu();
        var g = Open();
        Assert.Equal("Watch an ad and get x15 coins", Description(g).text);
        // A watched ad pays 15 into the prefs and the save, counts 1 in AdNumber and closes the
        // panel. The menu's coin label shows the total only after a frame.
        g.ShowRewardedAd();
        Assert.Equal(new[] { "rewardedVideo" }, Advertisement.shown);
        Assert.Equal(15, Pref("Coins"));
        Assert.Equal(15, Saved().coins);
        Assert.Equal(1, Pref("AdNumber"));
        Assert.False(g.gameObject.activeSelf);
        Engine.Step();
        Assert.Equal("x15", Game.Find<Menu>("Menu").coins.text);

        // Game.Go reloads on the same engine, so this count of 5 survives. The reopened panel then
        // hides both Watch and its description.
        PlayerPrefs.SetInt("AdNumber", 5);
        Game.Go("Menu");
        g = Open();
        Assert.False(Child(g, "Watch").activeSelf || Child(g, "Description").activeSelf);

        // "Date" is written with DateTime.ToString, unlike the ToBinary form of "Time". A Date of
        // yesterday makes the next menu start reset AdNumber to 0, which brings the offer back.
        PlayerPrefs.SetString("Date", System.DateTime.Today.AddDays(-1).ToString());
        Game.Go("Menu");
        Assert.Equal(0, Pref("AdNumber"));
        g = Open();
        Assert.True(Child(g, "Watch").activeSelf && Child(g, "Description").activeSelf);
    }

    [Fact]
    public void ASkippedOrFailedAdSaysSoAndPaysNothing()
    {
        Menu();
        var g = Open();
        // nextResult is set before each ad, so each result shows its own text. Unlike a watched
        // ad, neither result closes the panel.
        Advertisement.nextResult = ShowResult.Skipped;
        g.ShowRewardedAd();
        Assert.Equal("The ad was skipped before reaching the end.", Description(g).text);
        Advertisement.nextResult = ShowResult.Failed;
        g.ShowRewardedAd();
        Assert.Equal("Failed to load ad", Description(g).text);
        Assert.Equal((0, 0), (Pref("Coins"), Pref("AdNumber")));
        Assert.True(g.gameObject.activeSelf);
    }

    [Fact]
    public void CubeHeroGives50CoinsOnceAndOpensTheStorePageEachTime()
    {
        Menu();
        var g = Open();
        g.CubeHero();
        Assert.Contains("com.NorteNo.CubeJump", Application.openedURL);
        // openedURL is cleared between the calls, so the second assertion proves that the page was
        // opened again. The 50 coins are still paid only once.
        Application.openedURL = null;
        g.CubeHero();
        Assert.Contains("com.NorteNo.CubeJump", Application.openedURL);
        Assert.Equal(50, Pref("Coins"));
        Assert.Equal(50, Saved().coins);
        var coin = Game.Find<coinRotate>("Coin").transform;
        // The coin's y angle changes over one frame, so the coin keeps turning after the offer.
        float y = coin.eulerAngles.y;
        Engine.Step();
        Assert.NotEqual(y, coin.eulerAngles.y);
    }

    [Fact]
    public void TheStoreOffersThePacksAndNoAdsAndRefusesABuyGrantingNothing()
    {
        Menu(() => PlayerPrefs.SetInt("Coins", 7));
        var p = Game.Find<Purchaser>("Purchaser");
        Assert.Equal(new[] { "100_coins", "500_coins", "999_coins", "remove_ads" }, UnityPurchasing.controller.products.all.Select(x => x.definition.id));
        // With 7 coins preset, both buys are refused and logged. Coins, the save and NoAds stay
        // unchanged, and the banner stays up.
        p.Buy100();
        p.BuyNoAds();
        Engine.Step();
        Assert.Equal((7, 7, 0), (Pref("Coins"), Saved().coins, Pref("NoAds")));
        Assert.True(Logged("OnPurchaseFailed: FAIL. Product: '100_coins'") && Logged("OnPurchaseFailed: FAIL. Product: 'remove_ads'"));
        Assert.True(Advertisement.Banner.showing);
        p.RestorePurchases();
        Assert.True(Logged("RestorePurchases FAIL. Not supported on this platform"));
    }

    [Fact]
    public void AProcessedPurchaseGrantsItsCoinsSavedOrNoAdsWhichHidesTheBanner()
    {
        Menu(() => PlayerPrefs.SetInt("Coins", 7));
        var p = Game.Find<Purchaser>("Purchaser");
        // ProcessPurchase is called directly: the 500 pack adds 500 to 7, giving 507 in both the
        // prefs and the save.
        p.ProcessPurchase(new PurchaseEventArgs(Product("500_coins")));
        Assert.Equal((507, 507), (Pref("Coins"), Saved().coins));
        Assert.True(Advertisement.Banner.showing);
        // Removing ads writes 4972 to NoAds at once, but the banner comes down only on the next
        // frame.
        p.ProcessPurchase(new PurchaseEventArgs(Product("remove_ads")));
        Assert.Equal(4972, Pref("NoAds"));
        Engine.Step();
        Assert.False(Advertisement.Banner.showing);
    }

    [Fact]
    public void TheBannerShowsWhenReadyUnlessNoAdsIsSet()
    {
        Menu();
        Assert.True(Advertisement.initialized && Advertisement.testMode && Advertisement.Banner.showing);
        Assert.Contains("Shown", Debug.logs);
        // This second Menu runs on a new engine, and the DoesNotContain check needs Debug.logs to
        // start empty there. With NoAds set, the ads are not even initialised.
        Menu(() => PlayerPrefs.SetInt("NoAds", 4972));
        Assert.False(Advertisement.initialized || Advertisement.Banner.showing);
        Assert.DoesNotContain("Shown", Debug.logs);
    }

    [Fact]
    public void EverySixthRestartShowsAVideoAdUnlessNoAdsIsSet()
    {
        Menu();
        Game.Go("Endless");
        var over = Game.Find<gameManager>("GameManager").completeLevelUI.GetComponent<LevelComplete>();
        // Seven restarts show two video ads and leave VideoAd at 1.
        for (int i = 0; i < 7; i++) over.ContinueFinished();
        Assert.Equal(new[] { "video", "video" }, Advertisement.shown);
        Assert.Equal(1, Pref("VideoAd"));
        PlayerPrefs.SetInt("NoAds", 4972);
        // Once NoAds is set, six more restarts show no ad and leave VideoAd unmoved.
        for (int i = 0; i < 6; i++) over.ContinueFinished();
        Assert.Equal(2, Advertisement.shown.Count);
        Assert.Equal(1, Pref("VideoAd"));
    }
}
