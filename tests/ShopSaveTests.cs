/*
 * Drives the game through the host: buying in the shop with coins, diamonds and answered or
 * unanswered purchases, the Income Boost countdown across restarts and resumes, offline earnings,
 * the back key and the host's commands. Entry, Buy and Shown reach the shop grid's entries by
 * index, and Chest reads the coins in the box. ResumeAway and WorldTest.Restart make time pass by
 * rewriting the last-saved time. The expected numbers rest on a good user's start: 1000 coins, 2
 * coins/s and a chest that holds 200.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Entity.Game.Prop;
using Entity.Prop;
using Module;
using UnityEngine;
using Util;
using Xunit;

/// <summary>J15 (the shop), J16 (saving, offline earnings, the back key) and J21 (the host's commands).</summary>
public class ShopSaveTests : WorldTest
{
    /// <summary>
    /// Pausing saves the current time, so the backdated time is written only after the pause. The
    /// resume then reads that time and counts it as time away.
    /// </summary>
    void ResumeAway(double seconds)
    {
        EngineHost.Pause(true);
        SetTimeAway(seconds);
        EngineHost.Pause(false);
    }

    /// <summary>The shop entry (0 Auto Make, 1 Auto Collect, 2 Instant Cash, 3 Income Boost, 4.. the packs).</summary>
    static Transform Entry(int index)
    {
        // The shop tab must already be showing: this reads the grid that is live now.
        return Host.Find("Items/Grid").transform.GetChild(index);
    }

    static void Buy(int index)
    {
        // The click is sent straight to the entry's Button object, without a tap through the host.
        UICamera.Notify(Entry(index).Find("Button").gameObject, "OnClick", null);
    }

    static bool Shown(Transform entry, string child)
    {
        return entry.Find(child).gameObject.activeSelf;
    }

    static double Chest => MinerGameDataCenter.Instance.GameStatus.current_box_coins.ToDouble();

    [Fact]
    public void J15_ShopSellsAutoMakeAutoCollectInstantCashBoostAndPacks()
    {
        StartGame();
        Host.Send("AppUnityBridge", "_ChangeDiamonds", "250");
        // Auto Make costs 500 coins (1000 → 500). From then on the chest fills at 2 coins/s, so
        // about 5 coins after 2.5 s.
        Buy(0);
        Assert.Equal("500", Text("TitleBar/CoinValue"));
        Assert.True(Shown(Entry(0), "ActivedMark"));
        Host.Wait(2.5f);
        Assert.InRange(Chest, 4, 6);

        // The answer stays true for the rest of this test, so every later purchase, packs
        // included, is paid at once.
        PurchaseAnswer = true;
        Buy(1);
        Assert.True(Shown(Entry(1), "ActivedMark"));
        Host.Send("AppUnityBridge", "_AddExtraBoxCoins", "200");
        // With Auto Collect on, the 200 added coins go straight to the money (500 + 200 = 700) and
        // leave the chest empty.
        Assert.Equal((0d, "700"), (Chest, Text("TitleBar/CoinValue")));

        // Instant Cash: five hours at 2 coins/s for 100 diamonds.
        Buy(2);
        Host.Tap("BuyConfirmDialog(Clone)/ConfirmBtn");
        Host.Frame();
        Assert.Null(GameObject.Find("BuyConfirmDialog(Clone)"));
        // 5 h * 3600 * 2 = 36000 coins, and 700 + 36000 = 36700 shows as "36.7k". Diamonds go from
        // 250 to 150.
        Assert.Equal(("150 `", "36.7k"), (Text("Money"), Text("TitleBar/CoinValue")));

        // Income Boost: 150 diamonds, the idle speed doubled, a countdown in place of the button.
        Buy(3);
        Host.Tap("BuyConfirmDialog(Clone)/ConfirmBtn");
        Host.Wait(1.05f);
        Assert.Equal("0 `", Text("Money"));
        // The boost doubles the speed from 2 to 4. Its 4 h countdown, 14400 s, shows 3:59:59 one
        // second later.
        Assert.Equal(4, MinerGameDataCenter.Instance.GetCoinSpeed().ToDouble());
        Assert.Equal("3:59:59", Entry(3).Find("CoolDown").GetComponent<UILabel>().text);
        Assert.False(Shown(Entry(3), "Button"));

        // Short of diamonds: the not-enough-funds dialog, whose pack buys 500 and closes it.
        Buy(2);
        Host.Tap("BuyConfirmDialog(Clone)/ConfirmBtn");
        Host.Frame();
        // Diamonds are now 0. The "Just" offer is the 500 pack, and tapping it buys it at once
        // because the answer is still true.
        Assert.Equal(("500 Diamonds", "$0.99"), (Text("NotEnoughFundsDialog(Clone)/Just/Count"), Text("NotEnoughFundsDialog(Clone)/Just/Price")));
        Host.Tap("NotEnoughFundsDialog(Clone)/Just");
        Host.Frame();
        Assert.Null(GameObject.Find("NotEnoughFundsDialog(Clone)"));
        Assert.Equal("500 `", Text("Money"));

        // A pack from the list.
        Buy(5);
        // Entry 5 is the second pack: 500 + 2750 = 3250.
        Assert.Equal("3250 `", Text("Money"));
    }

    [Fact]
    public void AutoMakeShortOfCoinsBuysNothing()
    {
        StartGame();
        Host.Tap("tab3");
        // The tab3 item bought here costs 800, leaving 200 coins, which is under Auto Make's 500.
        Host.Tap("Items/Grid/1/BuyButton");
        Host.Tap("tab4");
        Buy(0);
        Host.Wait(2.5f);
        Assert.Equal(("200", 0d), (Text("TitleBar/CoinValue"), Chest));
        Assert.False(Shown(Entry(0), "ActivedMark"));
        // The failed buy leaves no mark, no chest income and no saved flag.
        Assert.False(PlayerPrefs.HasKey("auto_make"));
    }

    [Fact]
    public void IncomeBoostGoesOnWithTheTimeLeftAfterRestartAndResume()
    {
        StartGame();
        Host.Send("AppUnityBridge", "_ChangeDiamonds", "300");
        Buy(3);
        Host.Tap("BuyConfirmDialog(Clone)/ConfirmBtn");
        Host.Wait(1.05f);
        Assert.Equal("3:59:59", CoolDown());

        // 14399 s left, 1000 s away: 13399, and a second later 3:43:18.
        Restart(1000);
        StartGame();
        Host.Wait(1.05f);
        Assert.Equal("3:43:18", CoolDown());
        Assert.Equal(4, MinerGameDataCenter.Instance.GetCoinSpeed().ToDouble());

        // Away longer than the time left: the boost ends; a second one loses 100 s once.
        ResumeAway(20000);
        Assert.Equal(2, MinerGameDataCenter.Instance.GetCoinSpeed().ToDouble());
        Buy(3);
        Host.Tap("BuyConfirmDialog(Clone)/ConfirmBtn");
        Host.Wait(1.05f);
        ResumeAway(100);
        Host.Wait(1);
        // 14399 − 100 − 1 = 14298, which is 3:58:18. The 100 s away are taken off once only.
        Assert.Equal("3:58:18", CoolDown());

        // Ended while away at a restart: later resumes still earn.
        Restart(20000);
        StartGame();
        Assert.True(Shown(Entry(3), "Button"));
        Host.Tap("Collect Button");
        ResumeAway(30);
        // 30 s at the normal 2 coins/s puts 60 coins in the chest, so the ended boost does not
        // stop resumes from paying.
        Assert.Equal(60, Chest);
    }

    /// <summary>A boost with 14399 s left, away 26 h 4 s: the reminder counts the boosted speed, the
    /// reward pays 14399 s boosted and the rest at the normal speed, the panel shows all the hours.</summary>
    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void BoostEndingAwayPaysBothSpeedsAndRemindsAtTheBoostedSpeed(bool resume)
    {
        StartGame();
        Host.Send("AppUnityBridge", "_ChangeDiamonds", "150");
        Buy(3);
        Host.Tap("BuyConfirmDialog(Clone)/ConfirmBtn");
        Host.Wait(1.05f);
        if (resume) ResumeAway(26 * 3600 + 4);
        else
        {
            Restart(26 * 3600 + 4);
            StartGame();
        }
        Host.Frame();
        // The reminder's argument is the time until the chest fills at the current speed: 200 / 4
        // = 50. In J16 it is (200 − 40) / 2 = 80.
        Assert.Equal(200 / 4L, Convert.ToInt64(AndroidArgs[Android.LastIndexOf("remindChestFull")][0]));
        // 14399 * 4 + (93604 − 14399) * 2 = 57596 + 158410 = 216006.
        Assert.Equal(14399 * 4 + (26 * 3600 + 4 - 14399) * 2, Host.Find("BackVideo2XPanel(Clone)").GetComponent<Dialog.BackVideo2XManager>().Number.ToDouble());
        // The hours are not wrapped at 24: 93604 s shows as 26:00:04.
        Assert.Equal("You were offline for 26:00:04", Text("BackVideo2XPanel(Clone)/OfflineTime"));
    }

    static string CoolDown()
    {
        return Entry(3).Find("CoolDown").GetComponent<UILabel>().text;
    }

    [Theory]
    [InlineData(500, "500", "2750")]
    [InlineData(501, "2750", "6000")]
    public void NotEnoughFundsOffersTheSmallestPackCoveringThePriceAndTheNext(float price, string just, string best)
    {
        StartGame();
        // The dialog is made directly under DonaldPanel. Its Price is set before the frame after
        // which the labels are read.
        GameObject dialog = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Prefabs/NotEnoughFundsDialog"), Host.Find("DonaldPanel").transform, false);
        dialog.GetComponent<Dialog.NotEnoughFundsDialog>().Price = price;
        Host.Frame();
        // The packs seen are 500, 2750 and 6000. A price of 500 fits the 500 pack, and 501 needs
        // the 2750 one. "Best" is always the pack after "Just".
        Assert.Equal(just + " Diamonds", Text("NotEnoughFundsDialog(Clone)/Just/Count"));
        Assert.Equal(best + " Diamonds", Text("NotEnoughFundsDialog(Clone)/Best/Count"));
    }

    [Theory]
    [InlineData(1)]
    [InlineData(4)]
    public void UnpaidAnswerChangesNothing(int entry)
    {
        StartGame();
        // The purchase is answered as unpaid. Entry 1 is Auto Collect and entry 4 the first pack.
        PurchaseAnswer = false;
        Buy(entry);
        Host.Send("AppUnityBridge", "_AddExtraBoxCoins", "200");
        Host.Frame();
        Assert.Contains("purchase", Android);
        // Nothing is bought: diamonds stay at 0, and the chest keeps the 200 coins because Auto
        // Collect is off.
        Assert.Equal(("0 `", 200d), (Text("Money"), Chest));
        Assert.True(Shown(Entry(entry), "Button"));
        Assert.False(Shown(Entry(entry), "ActivedMark"));
        Assert.False(PlayerPrefs.HasKey(Const.KEY_AUTO_COLLECT));
    }

    [Fact]
    public void PurchaseResultReachesThePendingBuyerOnce()
    {
        var calls = new List<string>();
        void Purchase(string product, string tag) => AppUnityBridge.Instance._Purchase(
            new PurchaseInfo { sku = "", purchaseMethod = "cash", IapInfo = new IapInfo { productId = product, price = 1 } },
            paid => calls.Add(tag + paid));
        // A second pending buy of the same product replaces the first, so "old" is never called. A
        // repeated answer, or one for the unknown product "c", reaches no one.
        Purchase("a", "old");
        Purchase("a", "new");
        Purchase("b", "b");
        Answer("a", true);
        Answer("a", true);
        Answer("c", true);
        Answer("b", false);
        Assert.Equal(new[] { "newTrue", "bFalse" }, calls);
        // Each answered callback is removed, leaving none pending.
        Assert.Empty(AppUnityBridge.Instance.PurchaseCallbacks);
    }

    [Theory]
    [InlineData(3, 5)]
    [InlineData(8, 0)]
    public void TimerTaskTakesTheTimeAwayAndFinishesOnce(long away, long left)
    {
        StartGame();
        TimerTask task = GameManager.Instance.CreateTimerTask();
        int finished = 0;
        task.CountFinish += () => finished++;
        task.TimeInSecond = 10;
        Host.Wait(2.05f);
        // At about 2 s into 10, 8 s are left. Taking 3 leaves 5. Taking 8 leaves 0, which finishes
        // the task at once.
        task.UpdateLeftTime(away);
        Assert.Equal((left, left == 0 ? 1 : 0), (task.GetLeftTime(), finished));
        Host.Wait(left + 2);
        // Waiting past the end calls the finish event no second time.
        Assert.Equal((0L, 1), (task.GetLeftTime(), finished));
    }

    [Fact]
    public void J16_PauseSavesAndRemindsResumeAddsTheOfflineEarningsWithThePanel()
    {
        StartGame();
        Host.Send("AppUnityBridge", "_AddExtraBoxCoins", "40");
        EngineHost.Pause(true);
        Assert.Equal("remindChestFull", Android.Last());
        // (200 − 40) / 2 = 80 seconds until the chest is full.
        Assert.Equal(80L, Convert.ToInt64(AndroidArgs.Last()[0]));
        SetTimeAway(61);
        EngineHost.Pause(false);
        Host.Frame();
        Assert.Contains("cancelChestFullReminder", Android);
        // 61 s * 2 = 122 coins, and 40 + 122 = 162. The 2x panel offers double that, 244.
        Assert.Equal(162, Chest);
        Assert.Equal("You were offline for 0:01:01", Text("BackVideo2XPanel(Clone)/OfflineTime"));
        Assert.Equal("You earned 122 coins", Text("BackVideo2XPanel(Clone)/OfflineReward"));
        Assert.Equal("244 coins", Text("BackVideo2XPanel(Clone)/EarnCoins"));
        Host.Tap("BackVideo2XPanel(Clone)/WatchBtn");
        Assert.Contains("playVideo", Android);

        // The chest's tick, off while paused, sounds again.
        Buy(0);
        Sounds.Clear();
        Host.Wait(3);
        Assert.Contains("Tick", Sounds);
    }

    [Theory]
    [InlineData("GOOD", false, 70, 140, true)]
    [InlineData("GOOD", true, 30, 60, false)]
    [InlineData("MONEY", false, 70, 0, false)]
    [InlineData("MONEY", true, 30, 60, false)]
    public void OfflineEarnings(string userType, bool resume, int away, int reward, bool panel)
    {
        // For MONEY the host sets the status itself. On a restart its reward is logged as 0, while
        // a resume pays 30 s * 2 = 60.
        StartGame(userType);
        if (userType == "MONEY")
            Host.Send("AppUnityBridge", "_MinerStatusCallback", "{\"production_speed\":2,\"extra_coin_speed\":1,\"box_capacity\":1000,\"current_box_coins\":0}");
        double before = Chest;
        if (resume) ResumeAway(away);
        else
        {
            Restart(away);
            StartGame(userType);
        }
        Assert.Contains("offline second = " + away + " ;offline reward = " + reward, Logs);
        // After a MONEY restart the chest comes from the host, so the chest is only checked in the
        // other cases.
        if (resume || userType == "GOOD") Assert.Equal(before + reward, Chest);
        // A 30 s resume shows no panel, while the 61 s in J16 does.
        Assert.Equal(panel, GameObject.Find("BackVideo2XPanel(Clone)") != null);
    }

    [Fact]
    public void BackKeyClosesJustTheOpenDialog()
    {
        StartGame();
        Buy(2);
        // Each back press closes just the top dialog. The quit call to Android comes only when
        // none is open, and only once.
        Back();
        Assert.Null(GameObject.Find("BuyConfirmDialog(Clone)"));
        Buy(2);
        Host.Tap("BuyConfirmDialog(Clone)/ConfirmBtn");
        Host.Frame();
        Assert.NotNull(GameObject.Find("NotEnoughFundsDialog(Clone)"));
        Back();
        Assert.Null(GameObject.Find("NotEnoughFundsDialog(Clone)"));
        Assert.DoesNotContain("quitUnityActivity", Android);
        Back();
        Assert.Equal(1, Android.Count(a => a == "quitUnityActivity"));
    }

    [Fact]
    public void J21_HostCommandsChangeChestMoneyDiamondsMusicAndConfig()
    {
        StartGame();
        // Decimals come with a dot, also on a device whose locale writes a comma.
        CultureInfo culture = CultureInfo.CurrentCulture;
        // In de-DE the decimal sign is a comma, yet "30.4" and "250.4" must still parse. The
        // culture is restored in finally so later tests keep their own.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            Host.Send("AppUnityBridge", "_AddExtraBoxCoins", "30.4");
            Host.Send("AppUnityBridge", "_AddExtraCurMoney", "250.4");
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }
        Host.Send("AppUnityBridge", "_ChangeDiamonds", "300");
        Host.Frame();
        // 30.4 shows as 30, and 1000 + 250.4 shows as "1250".
        Assert.Equal("Speed: 2 Coins/s\nChest: 30/200", Text("StatusDesc"));
        Assert.Equal(("1250", "300 `"), (Text("TitleBar/CoinValue"), Text("Money")));

        Host.Send("AppUnityBridge", "_ChangeDonaldBgMusic", "false");
        Host.Tap("Make More Button");
        Assert.DoesNotContain("make_more_click", Sounds);
        Host.Send("AppUnityBridge", "_ChangeDonaldBgMusic", "true");
        Host.Tap("Make More Button");
        Assert.Contains("make_more_click", Sounds);

        // One collect, then the 2x video panel instead.
        Host.Send("AppUnityBridge", "_InitDonaldConfig", "{\"collect_video_interval\":1,\"video_accelerate_time_limit\":48}");
        Host.Tap("Collect Button");
        Assert.Equal(0, Chest);
        Host.Send("AppUnityBridge", "_AddExtraBoxCoins", "30");
        Host.Tap("Collect Button");
        Assert.NotNull(GameObject.Find("Video2XPanel(Clone)"));

        // A value that is not a number fails with a FormatException that reaches the caller of
        // Send.
        Assert.Throws<FormatException>(() => Host.Send("AppUnityBridge", "_AddExtraBoxCoins", "ten"));

        // Muted, a mini-game keeps the silent sound source it has.
        Host.Send("AppUnityBridge", "_ChangeDonaldBgMusic", "false");
        Host.Send("AppUnityBridge", "_ChangeScene", "Spin");
        Host.Wait(0.7f);
        Host.Tap("GameStart/BtnMiddle");
        Assert.Contains("doGameStartClick", Android);
        Assert.DoesNotContain("spin_button_down", Sounds);
    }
}
