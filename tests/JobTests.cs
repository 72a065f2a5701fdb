using System;
using System.IO;
using System.Linq;
using System.Reflection;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>The menus, daily gift and challenge, settings, shop, leaderboard and ads, played through the scene.</summary>
public class JobTests
{
    /// <summary>
    /// Fails the test if the result popup never appears after solving.
    /// </summary>
    static void Win()
    {
        Play.Solve();
        Assert.True(Play.Until(() => Play.Showing(PopupName.PopupResult)));
    }

    /// <summary>
    /// Gives each click 0.3 s of engine time before the next name is clicked, so popups opened
    /// along the way can appear.
    /// </summary>
    static void Click(params string[] names)
    {
        foreach (var name in names)
        {
            Scene.Click(name);
            Engine.Run(0.3f);
        }
    }

    // Only a test completes a purchase: the billing stand-in answers every one unpaid.
    static void Buy(string id)
    {
        // Calls the purchaser's handler directly with a consumable product of the given id, then
        // lets 0.3 s pass.
        Purchaser.Instance.ProcessPurchase(new PurchaseEventArgs(new Product(id, ProductType.Consumable)));
        Engine.Run(0.3f);
    }

    /// <summary>
    /// Level buttons are named "level:" plus the number; First throws if no button has that number.
    /// </summary>
    static SelectLevelItem Item(int level) =>
        Scene.Buttons().First(b => b.name == "level:" + level).button.GetComponent<SelectLevelItem>();

    static bool Locked(SelectLevelItem item) => item.sprite.sprite.name == "level locked";

    public static string Log(Action action)
    {
        var old = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        try { action(); }
        finally { Console.SetOut(old); }
        return log.ToString();
    }

    static string Badge(PanelMainMenu menu) => menu.imageChallengeNoti.gameObject.activeSelf ? menu.imageChallengeNoti.sprite.name : "hidden";

    [Fact]
    public void MainMenuShowsModeProgressAndQuickPlayResumesTheLastLevel()
    {
        Play.Start(Play.Quiet);
        Play.Level(PackType.CLASSIC, 2);
        Win();
        Click("home");
        var menu = Play.Ps.panelMainMenu;
        // 3 stars out of 180 put the Classic bar at about 0.0167, compared to 4 decimal places,
        // while the Star bar stays empty.
        Assert.Equal(3 / 180f, menu.progressClassic.fillAmount, 4);
        Assert.Equal(0, menu.progressStar.fillAmount);
        Assert.Equal("C - Andromeda - 2", menu.textQuickPlay.text);
        Click("quickplay");
        Assert.True(Play.Showing(PopupName.PopupIngame));
        Assert.Equal((PackType.CLASSIC, 1, 2), (Play.Gm.packType, Play.Gm.pack, Play.Gm.level));
    }

    [Fact]
    public void PackListShowsStarsAndALockedPackOffersPreviewAndAnUnpaidUnlock()
    {
        Play.Start(Play.Quiet);
        Play.Level(PackType.STAR, 1);
        Win();
        Click("home", "star");
        var item = Play.Ps.panelSelectPack.content.GetComponentInChildren<SelectPackItem>();
        // After the Star 1 win, the pack item reads 3 of 180 stars and is unlocked.
        Assert.Equal(("3/180", false), (item.txtStarCount.text, item.locked.activeSelf));
        Click("menu", "moving", "pack");
        Assert.True(Play.Showing(PopupName.PopupUnlockPackage));
        Assert.Equal("Clear <color=#00ff00ff>Andromeda</color>", Play.Ps.panelUnlockPackage.textClear.text);
        // Billing declines the unlock, so no waiting popup stays and Moving pack 1 remains locked.
        Click("unlock");
        Assert.False(Play.Showing(PopupName.PopupWaiting));
        Assert.False(Play.Pm.IsPackUnlocked(PackType.MOVING, 1));
        Click("preview");
        var list = Play.Ps.panelSelectLevel;
        Assert.True(Play.Showing(PopupName.PopupSelectLevel) && list.unlock.activeSelf);
        // In preview, level items sit under the panel's bg object. Once the pack is bought they
        // sit under content instead.
        Assert.Equal(list.bg.transform, Item(1).transform.parent);
        Assert.Equal(list.bg.transform, Item(2).transform.parent);
    }

    [Fact]
    public void LevelListShowsStarsLocksAndTheHintMarkerUntilItIsEarned()
    {
        Play.Start(Play.Quiet);
        // Level 8 is unlocked by hand so it can be played directly. Its pickup brings the hint
        // count to 1 within 2 s.
        Play.Pm.UnlockLevel(PackType.STAR, 1, 8);
        Play.Level(PackType.STAR, 8);
        Win();
        Assert.True(Play.Until(() => Play.Pm.GetHint() == 1, 2));
        Click("back");
        // The list holds 60 levels. Winning 8 opens 9 but not 10, and the hint marker is hidden
        // where it was earned but still shows on 16.
        Assert.Equal(60, Scene.Buttons().Count(b => b.name.StartsWith("level:")));
        Assert.Equal((3, false, false), (Item(8).stars.Count(s => s.activeSelf), Item(8).hint.activeSelf, Locked(Item(8))));
        Assert.False(Locked(Item(9)));
        Assert.True(Locked(Item(10)));
        Assert.True(Item(16).hint.activeSelf);
        Assert.False(Play.Ps.panelSelectLevel.unlock.activeSelf);
    }

    [Fact]
    public void CompletedPurchasesAddHintsUnlockModesAndRemoveAds()
    {
        Play.Start(Play.Quiet);
        Click("shop");
        Buy(GlobalConfig.CONSUM_IAP_BUNDLE[1]);
        // Starting from no hints, bundle 1 leaves exactly its IAP_VALUE count, shown in the shop
        // as well.
        Assert.Equal(GlobalConfig.IAP_VALUE[1], Play.Pm.GetHint());
        Assert.Equal(GlobalConfig.IAP_VALUE[1].ToString(), Play.Ps.panelShop.textHint.text);
        // After 1 s the native banner is faded in. Removing ads hides it at once and drops the
        // bottom bar to 0, and reopening the shop keeps it hidden.
        Engine.Run(1f);
        Assert.Equal(1, Play.Ps.panelShop.nativeBannerAd.canvasGroup.alpha);
        Buy(GlobalConfig.REMOVE_ADS_BUNDLE);
        Assert.Equal(0, Play.Ps.panelShop.nativeBannerAd.canvasGroup.alpha);
        Assert.Equal(0, Camera.main.GetComponent<CameraScaler>().m_BottomBars[0].anchoredPosition.y);
        Click("closeshop", "shop");
        Engine.Run(1f);
        Assert.Equal(0, Play.Ps.panelShop.nativeBannerAd.canvasGroup.alpha);

        Click("closeshop", "moving", "pack");
        // Buying Moving from the unlock popup opens the pack, closes the popup and clears the
        // item's lock.
        Buy(GlobalConfig.NONCONSUM_IAP_BUNDLE[(int)PackType.MOVING]);
        Assert.True(Play.Pm.IsPackUnlocked(PackType.MOVING, 1));
        Assert.False(Play.Showing(PopupName.PopupUnlockPackage));
        Assert.False(Play.Ps.panelSelectPack.content.GetComponentInChildren<SelectPackItem>().locked.activeSelf);

        Click("menu", "rotation", "pack", "preview");
        Buy(GlobalConfig.NONCONSUM_IAP_BUNDLE[(int)PackType.ROTATION]);
        Assert.True(Play.Pm.IsPackUnlocked(PackType.ROTATION, 1));
        Assert.False(Play.Ps.panelSelectLevel.unlock.activeSelf);
        Assert.Equal(Play.Ps.panelSelectLevel.content.transform, Item(1).transform.parent);
    }

    [Fact]
    public void DailyGiftOpensOnceADayUpToSevenAndGivesThreeOrSixHints()
    {
        // A gift count of 2 puts the tick on the third day.
        var save = Play.Start((KeyString.KEY_FIRST_OPEN, 1), (KeyString.KEY_DAILY_GIFT, 0), (KeyString.KEY_DAILY_COUNT, 2));
        var gift = Play.Ps.panelDailyGift;
        Assert.True(Play.Showing(PopupName.PopupDailyGift));
        Assert.Equal(gift.days[2].transform.localPosition, gift.tick.transform.localPosition);
        Click("get");
        Assert.True(Play.Until(() => Play.Pm.GetHint() == 3, 3));

        // A rebuild from the same save on the same day opens no gift.
        Scene.Build(save);
        Engine.Run(1f);
        Assert.False(Play.Showing(PopupName.PopupDailyGift));

        // Resetting the gift day to 0 lets the gift open again. x2 gives 6 more hints (3 + 6 = 9)
        // and closes the popup.
        PlayerPrefs.SetInt(KeyString.KEY_DAILY_GIFT, 0);
        Scene.Build(save);
        Engine.Run(1f);
        Click("x2");
        Assert.True(Play.Until(() => Play.Pm.GetHint() == 9, 3));
        Assert.False(Play.Showing(PopupName.PopupDailyGift));

        PlayerPrefs.SetInt(KeyString.KEY_DAILY_GIFT, 0);
        // Once the count is 7, the gift no longer opens.
        PlayerPrefs.SetInt(KeyString.KEY_DAILY_COUNT, 7);
        Scene.Build(save);
        Engine.Run(1f);
        Assert.False(Play.Showing(PopupName.PopupDailyGift));
    }

    [Fact]
    public void DailyChallengeRunsTenDaysThreeModesInOrderWithHintsBadgeAndAlert()
    {
        // With the challenge count at 8, the menu shows day 9 with the new badge. A rebuild hides
        // the badge.
        var save = Play.Start(Play.Quiet.Append((KeyString.KEY_DAILY_CHALLENGE_COUNT, 8)).Append((KeyString.KEY_STAR, 27)).ToArray());
        var menu = Play.Ps.panelMainMenu;
        Assert.Equal(("9", "challenge badge new"), (menu.textDay.text, Badge(menu)));
        Scene.Build(save);
        Engine.Run(1f);
        menu = Play.Ps.panelMainMenu;
        Assert.Equal("hidden", Badge(menu));

        Play.Level(PackType.STAR, 1);
        Win();
        // The win adds 3 stars to the seeded 27, and the alert mentions the 10 days challenge.
        Assert.Contains("10 days challenge", Play.Ps.panelQuestArlert.textMessage.text);
        Click("home", "challenge", "play2");
        Assert.True(Play.Showing(PopupName.PopupDailyChallenge));
        // Challenges 1 to 3 are Star, Rotation and Classic, all at level 9. Each first win earns
        // one hint, so the hint count equals the challenge id.
        foreach (var (id, type) in new[] { (1, PackType.STAR), (2, PackType.ROTATION), (3, PackType.CLASSIC) })
        {
            Click("play" + id);
            Engine.Run(0.6f);
            Assert.Equal((type, 9, true), (Play.Gm.packType, Play.Gm.level, Play.Gm.isChallenge));
            Win();
            Assert.True(Play.Ps.panelResult.earnHint.activeSelf);
            Assert.Equal(id, Play.Pm.GetHint());
            if (id < 3) Click("next");
        }
        // A replay earns no hint, and with all three challenges won the badge reads done.
        Click("replay");
        Win();
        Assert.False(Play.Ps.panelResult.earnHint.activeSelf);
        Assert.Equal(3, Play.Pm.GetHint());
        Click("home");
        Assert.Equal("challenge badge done", Badge(menu));

        // Each rebuild after resetting the challenge day advances the count. At day 10 the button
        // still shows, the next rebuild hides it, and the count stops at 10.
        foreach (var shown in new[] { true, false })
        {
            PlayerPrefs.SetInt(KeyString.KEY_DAILY_CHALLENGE, 0);
            Scene.Build(save);
            Engine.Run(1f);
            Assert.Equal(shown, Play.Ps.panelMainMenu.buttonDailyChallenge.activeSelf);
        }
        Assert.Equal(10, PlayerPrefs.GetInt(KeyString.KEY_DAILY_CHALLENGE_COUNT, 0));
    }

    [Fact]
    public void SettingsToggleStayAfterARestartAndTakeEffect()
    {
        // Today's day number counted from DateTime.MinValue marks the gift as already taken. The
        // one hint is kept for the hint click later on.
        var save = Play.Start((KeyString.KEY_FIRST_OPEN, 1), (KeyString.KEY_DAILY_GIFT, (DateTime.Today - DateTime.MinValue).Days), (KeyString.KEY_HINT, 1));
        Click("settings");
        // The click that turns sound off still plays its own click sound.
        Assert.Contains("[Sound] ButtonClick", Log(() => Click("sound")));
        Click("notification", "tutorial", "help", "solution", "closesettings");
        Scene.Build(save);
        Engine.Run(1f);
        Click("settings");
        var st = Play.Ps.panelSetting;
        // After the rebuild every toggle shows its off state, and the sound and vibrate keys read
        // 0 instead of the default 1.
        Assert.All(new[] { st.buttonSoundOff, st.buttonNotificationOff, st.buttonTutorialOff, st.buttonHelpOff, st.buttonSolutionOff }, b => Assert.True(b.activeSelf));
        Assert.All(new[] { KeyString.KEY_SETTING_SOUND, KeyString.KEY_SETTING_VIBRATE }, k => Assert.Equal(0, PlayerPrefs.GetInt(k, 1)));
        Click("closesettings");

        Play.Level(PackType.CLASSIC, 1);
        // With help and tutorial off, neither the how-to-play popup nor the hand appears until a
        // hint shows the hand for one step.
        Assert.False(Play.Showing(PopupName.PopupHowToPlay));
        Assert.False(Play.Gm.tutorial.m_Hand.activeSelf);
        Click("hint");
        Assert.True(Play.Gm.tutorial.m_Hand.activeSelf);
        Play.Solve(1);
        Assert.False(Play.Gm.tutorial.m_Hand.activeSelf);
        var log = Log(() => { Scene.Press(1, 1, "down"); Assert.True(Play.Until(() => Play.Showing(PopupName.PopupResult))); });
        Assert.DoesNotContain("[Sound]", log);
        Assert.DoesNotContain("[Vibrate]", log);
    }

    [Fact]
    public void ShopShowsHintsAndItsPacksAskTheBillingServiceUnpaid()
    {
        Play.Start(Play.Quiet.Append((KeyString.KEY_HINT, 5)).ToArray());
        Click("shop");
        Assert.Equal("5", Play.Ps.panelShop.textHint.text);
        var log = Log(() => Click("hints1", "hints2", "hints3", "hints4", "removeads"));
        // Each of the five buttons logs one PaymentDeclined, and splitting on it gives one piece
        // more than there are matches. Hints stay at 5 and remove ads stays 0.
        Assert.Equal(5, log.Split("PaymentDeclined").Length - 1);
        Assert.False(Play.Showing(PopupName.PopupWaiting));
        Assert.Equal(5, Play.Pm.GetHint());
        Assert.Equal(0, PlayerPrefs.GetInt(KeyString.KEY_REMOVE_ADS, 0));
        Click("closeshop");
        Assert.False(Play.Showing(PopupName.PopupShop));
    }

    [Fact]
    public void LeaderboardSignsInSilentlyAndShowsTheTotalStarsAfterALevel()
    {
        Play.Start(Play.Quiet.Append((KeyString.KEY_STAR, 7)).ToArray());
        // The leaderboard logs the total stars after ": ", 7 at first and 10 after a 3-star win.
        Assert.Contains(": 7", Log(() => Click("leaderboard")));
        Play.Level(PackType.STAR, 1);
        Win();
        Click("home");
        Assert.Contains(": 10", Log(() => Click("leaderboard")));
    }

    [Fact]
    public void AdsBannerInterstitialPastLevelAndTimeNativeFallbackAndQuit()
    {
        var save = Play.Start(Play.Quiet);
        var bar = Camera.main.GetComponent<CameraScaler>().m_BottomBars[0];
        Assert.NotEqual(0, bar.anchoredPosition.y);
        Input.PressKey(KeyCode.Escape);
        Engine.Run(0.3f);
        // Before any native ad has shown, Escape opens the quit panel with its text.
        Assert.True(Play.Ps.panelQuit.textQuit.activeSelf && !Play.Ps.panelQuit.nativeAdObj.activeSelf);
        Click("cancel");
        // The engine tells the scripts when the app loses and regains focus.
        var focus = typeof(AdmobController).GetMethod("OnApplicationFocus", BindingFlags.NonPublic | BindingFlags.Instance);
        Engine.Run(10f);
        focus.Invoke(AdmobController.Instance, new object[] { false });
        // Focus is lost for 2.1 s of real time after 10 s of play. On return the waiting popup
        // shows and clears within 4 s.
        System.Threading.Thread.Sleep(2100);
        focus.Invoke(AdmobController.Instance, new object[] { true });
        Assert.True(Play.Showing(PopupName.PopupWaiting));
        Assert.True(Play.Until(() => !Play.Showing(PopupName.PopupWaiting), 4));

        // Of these wins, only the one on level 4 brings up the waiting popup.
        foreach (var (level, shows) in new[] { (3, false), (4, true), (5, false) })
        {
            Play.Level(PackType.STAR, level);
            Play.Solve();
            Assert.Equal(shows, Play.Until(() => Play.Showing(PopupName.PopupWaiting), 3));
        }
        // No interstitial ready (the stand-in always has one): the native ad shows instead.
        var ad = AdmobController.Instance;
        ((InterstitialAd)typeof(AdmobController).GetField("interstitial", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(ad)).Destroy();
        // With the stored interstitial destroyed and timeShow at 0, the win on level 6 opens the
        // native ad popup.
        ad.timeShow = 0;
        Play.Level(PackType.STAR, 6);
        Play.Solve();
        Assert.True(Play.Until(() => Play.Showing(PopupName.PopupNativeAd), 4));
        Engine.Run(1f);
        Click("closead");
        Assert.False(Play.Showing(PopupName.PopupNativeAd));

        Input.PressKey(KeyCode.Escape);
        Engine.Run(0.3f);
        // After a native ad has shown, the quit panel shows the ad instead of the text.
        Assert.True(Play.Ps.panelQuit.nativeAdObj.activeSelf && !Play.Ps.panelQuit.textQuit.activeSelf);

        // With remove ads set, a rebuild puts the bottom bar at 0.
        PlayerPrefs.SetInt(KeyString.KEY_REMOVE_ADS, 1);
        Scene.Build(save);
        Engine.Run(1f);
        Assert.Equal(0, Camera.main.GetComponent<CameraScaler>().m_BottomBars[0].anchoredPosition.y);
    }

    [Fact]
    public void ProgressIsKeptAcrossARestart()
    {
        var save = Play.Start((KeyString.KEY_FIRST_OPEN, 1), (KeyString.KEY_SETTING_HELP, 0), (KeyString.KEY_SETTING_TUTORIAL, 0));
        // This click takes the daily gift of 3 hints.
        Click("get");
        Play.Level(PackType.STAR, 1);
        Win();
        Scene.Build(save);
        Engine.Run(1f);
        // After the rebuild the stars, the level record and the gift hints remain, and level 2 is
        // open while level 3 stays locked.
        Assert.Equal((3, 3, 3), (Play.Pm.GetAllStar(), Play.Pm.GetStar(PackType.STAR, 1, 1), Play.Pm.GetHint()));
        Click("star", "pack");
        Assert.False(Locked(Item(2)));
        Assert.True(Locked(Item(3)));
        Assert.Equal(3, Item(1).stars.Count(s => s.activeSelf));
    }
}
