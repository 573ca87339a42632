/*
 * Tests the three floating buttons of the main screen: the idle spin wheel with its free spin and
 * paid gold spin, the video boost that doubles coin speed for a time, and the special bundle, in
 * both user modes. Tests drive the game through taps, messages shaped like the Android side's
 * results, pauses, time-away changes and restarts. They then check labels, sprites, coin totals
 * and the logged Android calls. A money-change handler collects every payout, so SpinPays can
 * check the 20 equal parts, and Slot reads the wheel angle to know which reward was won. Args,
 * Money, Speed and Button read back the last call's arguments, the money, the coin speed and the
 * video button.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Entity.TitleBar;
using Libs.MoneyNumber;
using Module;
using UnityEngine;
using Xunit;

/// <summary>The float buttons: J17 (idle spin), J18 (video double), J19 (special bundle).</summary>
public class FloatButtonTests : WorldTest
{
    /// <summary>
    /// The gold spin's product, expected as the third purchase argument.
    /// </summary>
    const string SpinProduct = "ralvetix.games.a.donaldscoins.spin_0.99";
    /// <summary>
    /// A boost-source result (playVideoFrom 0) with no reward number. It is used both as the
    /// expected playVideo argument and as the result message sent back.
    /// </summary>
    const string Boost = "{\"playVideoFrom\":0,\"rewardNumber\":0}";
    /// <summary>
    /// Two products: a video prop priced 0 and a special deal priced 3.99, each with its own sku,
    /// place and property id. The money-user tests buy these.
    /// </summary>
    const string Props = "{\"PropList\":[{\"ProductId\":\"p.video\",\"GameProduct\":{\"content\":[{\"property_id\":\"miner_video\"}],\"sku\":\"sku.video\",\"name\":\"Video\",\"desc\":\"\"},\"price\":0,\"place\":\"video\"},"
        + "{\"ProductId\":\"p.deal\",\"GameProduct\":{\"content\":[{\"property_id\":\"miner_deal\"}],\"sku\":\"sku.deal\",\"name\":\"Deal\",\"desc\":\"\"},\"price\":3.99,\"place\":\"special_deal\"}]}";

    [Fact]
    public void IdleSpinPaysTheFreeSpinThenOnePaidGoldSpin()
    {
        // A fixed seed makes the wheel stop on the same slot in every run, so Slot and AdjustAngle
        // can be checked against each other.
        UnityEngine.Random.InitState(1);
        StartGame();
        var money = new List<double>();
        // Each money change appends the new total, which gives SpinPays one entry per payout step.
        GameManager.Instance.OnMoneyChanged += () => money.Add(Money());
        Host.Tap("Float/FloatSpinContainer/Button");
        Host.Wait(1);
        Assert.Equal("spin_center", Sprite("SpinContainer/SpinPin"));
        // The free wheel's first slot shows 7200, the unit that SpinPays multiplies by slot + 1.
        Assert.Equal("X 7200", Text("RewardContainer0/Reward"));

        // Free: the slot's reward types out, 20 coins pay it, the 12 h cooldown shows, the gold wheel comes.
        Host.Tap("SpinContainer/StartBtn");
        SpinPays(money, 7200);
        // The 12 h cooldown starts with the free spin, so about 14 s later the button reads
        // 11h:59m.
        Assert.Equal("11h:59m", Text("Float/FloatSpinContainer/CoolDown"));
        Assert.StartsWith("Free spin in 11:59:", Text("SpinContainer/CoolDownTime"));
        Assert.Equal("gold_spin_center", Sprite("SpinContainer/SpinPin"));
        // The gold wheel's first slot is ten times the free one: 72k, passed as 72000 below.
        Assert.Equal("X 72k", Text("RewardContainer0/Reward"));

        // Gold: one purchase a tap; unpaid nothing turns, a later paid answer spins it and pays once.
        foreach (bool paid in new[] { false, true })
        {
            // Purchases are counted before and after the tap, so exactly one purchase per tap is
            // required.
            int purchases = Android.Count(m => m == "purchase");
            Host.Tap("SpinContainer/StartBtn");
            Assert.Equal(purchases + 1, Android.Count(m => m == "purchase"));
            // The last purchase call's first four arguments are an empty string, cash, the spin
            // product and its price.
            Assert.Equal(new object[] { "", "cash", SpinProduct, "0.99" }, Args("purchase").Take(4));
            money.Clear();
            // An unpaid answer leaves the wheel still, and the 8 s wait then records no money
            // change. A paid answer runs the full spin and its 20 payouts.
            Answer(SpinProduct, paid);
            if (paid) SpinPays(money, 72000);
            else Host.Wait(8);
            Assert.Equal(paid ? 20 : 0, money.Count);
        }

        // The gold wheel's highlight stands on the slot that paid the second spin (75 degrees on slot 0, 60 a slot).
        var manager = Host.Find("IdleSpinPanel(Clone)").GetComponent<IdleSpinManager>();
        // AdjustAngle is read from a non-public instance field. For slot 2 it should be 75 + 2 ×
        // 60 = 195.
        Assert.Equal(75 + Slot() * 60, (int)typeof(IdleSpinManager).GetField("AdjustAngle", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(manager));
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void BackClosesTheIdleSpinPanelAsTheTitleBarDoes(bool key)
    {
        StartGame();
        Host.Tap("Float/FloatSpinContainer/Button");
        Host.Wait(1);
        Assert.Equal(CurrentPanel.IdleSpin, GameManager.Instance.CurrentPanel);
        Assert.Equal("back", Sprite("TitleBar/Left"));
        // The back key and the title bar's left button must close the panel the same way.
        if (key) Back();
        else Host.Tap("TitleBar/Left");
        Host.Frame();

        Assert.Null(GameObject.Find("IdleSpinPanel(Clone)"));
        Assert.Equal(CurrentPanel.Donald, GameManager.Instance.CurrentPanel);
        Assert.Null(Host.Find("FloatSpinContainer").GetComponent<FloatSpinBtn>().FloatCoolDownCount);
        Assert.Equal("home_pic_setting", Sprite("TitleBar/Left"));
        // The first back only closes the panel. Only a second back, on the main panel, asks the
        // Android side to quit.
        Assert.DoesNotContain("quitUnityActivity", Android);
        Back();
        Assert.Contains("quitUnityActivity", Android);
    }

    /// <summary>The back key mid-spin closes the panel with the title bar where it stood before the panel opened.</summary>
    [Fact]
    public void BackKeyMidSpinPutsTheTitleBarBack()
    {
        StartGame();
        Vector3 before = Host.Find("TitleBar").transform.localPosition;
        Host.Tap("Float/FloatSpinContainer/Button");
        Host.Wait(1);
        Host.Tap("SpinContainer/StartBtn");
        // Two seconds after the start, the wheel is still turning when the back key arrives.
        Host.Wait(2);
        Back();
        Host.Wait(2);
        Assert.Null(GameObject.Find("IdleSpinPanel(Clone)"));
        Assert.Equal(before, Host.Find("TitleBar").transform.localPosition);
    }

    /// <summary>Start taps while the free spin turns, its reward types out and the gold wheel slides in send no purchase.</summary>
    [Fact]
    public void NoGoldPurchaseWhileTheWheelCannotTurn()
    {
        StartGame();
        // Purchases would be answered as paid, so any purchase sent during the blocked phases
        // would show up in the log.
        PurchaseAnswer = true;
        Host.Tap("Float/FloatSpinContainer/Button");
        Host.Wait(1);
        Host.Tap("SpinContainer/StartBtn");
        // Waits of 2, 6 and 3.6 s land, in order, in the turn, the reward typing and the gold
        // wheel's slide. No tap in any of these phases may send a purchase.
        foreach (float wait in new[] { 2f, 6f, 3.6f })
        {
            Host.Wait(wait);
            Host.Tap("SpinContainer/StartBtn");
        }
        Assert.DoesNotContain("purchase", Android);
    }

    [Fact]
    public void VideoDoublesTheIdleSpeedUntilTheBoostEnds()
    {
        StartGame();
        Host.Tap("Float/FloatX2VideoContainer/Button");
        Host.Frame();
        Assert.Equal("Watch", Text("DoublePanel(Clone)/WatchBtn/BtnText"));
        Host.Tap("DoublePanel(Clone)/WatchBtn");
        // The watch button sends playVideo with the boost JSON as its first argument.
        Assert.Equal(("playVideo", Boost), (Android.Last(), AndroidArgs.Last()[0]));
        Host.Wait(1);

        // The Android side's result: 4 h of boost at twice the speed, the more-cash panel counting down.
        Host.Send("FloatX2VideoContainer", "playResult", Boost);
        Host.Wait(2);
        // Speed doubles from the base of 2 to 4.
        Assert.Equal(4, Speed());
        // A video gives 4 h of boost, so two seconds in, the button shows 03h:59m.
        Assert.Equal("03h:59m", Text("Float/FloatX2VideoContainer/CoolDown"));
        Assert.Equal("Watch More", Text("DoublePanel(Clone)/WatchBtn/BtnText"));
        Assert.StartsWith("03:59:5", Text("DoublePanel(Clone)/MoreCash/MoreCashCoolDown"));
        // Just after the boost starts, the progress bar stays between 0.99 and 1.
        Assert.InRange(Host.Find("MoreCash/MoreCashProgress").GetComponent<UIProgressBar>().value, 0.99f, 1f);
        Host.Tap("DoublePanel(Clone)/CloseBtn");

        // Another video extends it without doubling again; a pause keeps it; it ends halved back.
        Host.Send("FloatX2VideoContainer", "playResult", Boost);
        // A second video keeps the speed at 4 and extends the time to about 8 h. The range allows
        // for the seconds already passed.
        Assert.Equal(4, Speed());
        Assert.InRange(Button().GetLeftTime(), 8 * 3600 - 4, 8 * 3600);
        EngineHost.Pause(true);
        // A pause with 8 h minus 8 s away leaves only a few seconds of boost after the resume.
        // Speed is still 4 one second later, then back to 2 after 8 more seconds.
        SetTimeAway(8 * 3600 - 8);
        EngineHost.Pause(false);
        Host.Wait(1);
        Assert.Equal(4, Speed());
        Host.Wait(8);
        Assert.Equal(2, Speed());
        Assert.Equal("+2/sec", Text("Float/FloatX2VideoContainer/CoolDown"));
    }

    /// <summary>Seven videos give 28 h: the button and the more-cash panel count every whole day in the hours.</summary>
    [Fact]
    public void BoostCountdownPastADayShowsAllTheHours()
    {
        StartGame();
        // Raising the limit to 48 h keeps seven 4 h videos, 28 h in all, below the cap.
        Host.Send("AppUnityBridge", "_InitDonaldConfig", "{\"video_accelerate_time_limit\":48}");
        for (int i = 0; i < 7; i++)
        {
            Host.Send("FloatX2VideoContainer", "playResult", Boost);
            Host.Tap("DoublePanel(Clone)/CloseBtn");
            Host.Frame();
        }
        Host.Tap("Float/FloatX2VideoContainer/Button");
        Host.Wait(1);
        // Twenty-eight hours less the second just passed reads 27h:59m, so hours are not wrapped
        // at 24.
        Assert.Equal("27h:59m", Text("Float/FloatX2VideoContainer/CoolDown"));
        Assert.StartsWith("27:59:5", Text("DoublePanel(Clone)/MoreCash/MoreCashCoolDown"));
    }

    /// <summary>A pause through the boost's end ends it at the resume: speed back, the button free.</summary>
    [Fact]
    public void PauseThroughTheBoostEndsIt()
    {
        StartGame();
        Host.Send("FloatX2VideoContainer", "playResult", Boost);
        Host.Wait(2);
        EngineHost.Pause(true);
        // Five hours away is longer than the 4 h boost, so it has ended by the resume.
        SetTimeAway(5 * 3600);
        EngineHost.Pause(false);
        Host.Wait(2);
        Assert.Equal(2, Speed());
        Assert.Equal("+2/sec", Text("Float/FloatX2VideoContainer/CoolDown"));
        Assert.Equal((true, 0L), (Button().isFree, Button().GetLeftTime()));
    }

    /// <summary>Two videos give 8 h capped at video_accelerate_time_limit; after a restart the saved time less the
    /// time away goes on, doubled until it ends, then normal (free when none is left).</summary>
    [Theory]
    [InlineData(6, 6 * 3600 - 5, 5)]
    [InlineData(48, 8 * 3600 - 5, 5)]
    [InlineData(48, 8 * 3600 + 10, 0)]
    public void BoostCapAndRestartLessTimeAway(int limitHours, int away, int left)
    {
        // Rows: a 6 h limit caps two videos' 8 h to 6 h, so 6 h less 5 s away leaves 5 s. A 48 h
        // limit keeps 8 h, so 8 h less 5 s leaves 5 s. Being 8 h plus 10 s away leaves 0, and the
        // button is free at once.
        StartGame();
        Host.Send("AppUnityBridge", "_InitDonaldConfig", "{\"video_accelerate_time_limit\":" + limitHours + "}");
        Host.Send("FloatX2VideoContainer", "playResult", Boost);
        Host.Send("FloatX2VideoContainer", "playResult", Boost);
        Restart(away);
        StartGame();
        // Up to 2 s below the expected time left is allowed, for the time the start takes.
        Assert.InRange(Button().GetLeftTime(), left - 2, left);
        Assert.Equal((left == 0, left == 0 ? 2 : 4), (Button().isFree, Speed()));
        // Waiting left + 1 s goes past the boost's end, so the speed returns to 2.
        Host.Wait(left + 1);
        Assert.Equal((true, 2), (Button().isFree, Speed()));
    }

    [Fact]
    public void MoneyUserVideoBuysThePropAndItsCountdownKeepsTheSpeed()
    {
        StartGame("MONEY");
        // The status sets a production speed of 10 with no extra speed, which the last check
        // expects to be kept.
        Host.Send("AppUnityBridge", "_MinerStatusCallback", "{\"production_speed\":10,\"extra_coin_speed\":0,\"box_capacity\":1000,\"current_box_coins\":0}");
        Host.Send("AppUnityBridge", "_FetchPropListCallback", Props);
        Host.Tap("Float/FloatX2VideoContainer/Button");
        Assert.Equal(("playVideo", Boost), (Android.Last(), AndroidArgs.Last()[0]));
        // For the money user, the video result buys the video prop, using its sku and place.
        Host.Send("FloatX2VideoContainer", "playResult", Boost);
        Assert.Equal(new object[] { "sku.video", "video", "", "" }, Args("purchase").Take(4));

        // A remain_time of 3000 lasts 3 s here: 1 s later the button shows 00m:02s, and 3 s after
        // that it is back to the speed label.
        Host.Send("AppUnityBridge", "_FetchUserPackageCallback", "{\"GamePackages\":[{\"property_id\":\"miner_video\",\"remain_time\":3000}]}");
        Host.Wait(1);
        Assert.Equal("00m:02s", Text("Float/FloatX2VideoContainer/CoolDown"));
        Host.Wait(3);
        Assert.Equal("+2/sec", Text("Float/FloatX2VideoContainer/CoolDown"));
        // The prop's countdown changes only the label. The coin speed stays at the status's 10.
        Assert.Equal(10, Speed());
    }

    /// <summary>The other sources of a video result: collect pays the money, comeback the chest, each with a coin shower.</summary>
    [Theory]
    [InlineData(1, 500, 0)]
    [InlineData(2, 0, 50)]
    public void VideoResultForCollectAndComeback(int from, int money, int chest)
    {
        StartGame();
        // From 1 pays rewardNumber as money, and from 2 puts it in the chest. The rows set
        // rewardNumber to money + chest, for example 500 + 0.
        Host.Send("FloatX2VideoContainer", "playResult", "{\"playVideoFrom\":" + from + ",\"rewardNumber\":" + (money + chest) + "}");
        // Money starts at 1000 here, so collect ends at 1500. Comeback leaves the money alone and
        // fills the chest to 50.
        Assert.Equal((1000.0 + money, (double)chest), (Money(), MinerGameDataCenter.Instance.GameStatus.current_box_coins.ToDouble()));
        Assert.Contains("get_gold", Sounds);
        // Neither source is a boost, so the speed stays at 2.
        Assert.Equal(2, Speed());
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void GoodUserSpecialBundle(bool paid)
    {
        StartGame();
        Host.Tap("Float/FloatSpecialContainer/Button");
        Host.Frame();
        Assert.Equal(("Auto Collect", "$2.99"), (Text("Item0/Desc"), Text("Item0/Cost")));
        Assert.Equal(("2750 Diamonds", "$4.99"), (Text("Item1/Desc"), Text("Item1/Cost")));
        // The two items cost 2.99 + 4.99 = 7.98, shown struck through against the bundle's 4.99.
        Assert.Equal(("[s]  $7.98   [/s]", "$ 4.99"), (Text("BeforePrice"), Text("NowPrice")));
        // The value set before the tap decides how the purchase is answered.
        PurchaseAnswer = paid;
        Host.Tap("SpecialPanel(Clone)/BuyBtn");
        Host.Frame();

        Assert.Equal(new object[] { "", "cash", "ralvetix.games.a.donaldscoins_goodoffer2_4.99", "4.99" }, Args("purchase").Take(4));
        Assert.Equal(paid, GameObject.Find("SpecialPanel(Clone)") == null);
        // A paid bundle puts 2750 on the money label; an unpaid one leaves it at 0.
        Assert.Equal(paid ? "2750 `" : "0 `", Text("Money"));
        // Switching to tab1 and back to tab4 brings up the grid whose second item's active mark
        // must follow the purchase.
        Host.Tap("tab1");
        Host.Tap("tab4");
        Assert.Equal(paid, Host.Find("Items/Grid").transform.GetChild(1).Find("ActivedMark").gameObject.activeSelf);
    }

    [Fact]
    public void PaidSpecialBundleClosesSoTheBackKeyQuits()
    {
        StartGame();
        PurchaseAnswer = true;
        Host.Tap("Float/FloatSpecialContainer/Button");
        Host.Frame();
        Host.Tap("SpecialPanel(Clone)/BuyBtn");
        Host.Frame();
        Assert.Null(GameObject.Find("SpecialPanel(Clone)"));
        // With the bundle panel gone, the back key reaches the main screen and quits.
        Back();
        Assert.Contains("quitUnityActivity", Android);
    }

    [Fact]
    public void MoneyUserSpecialDealBuysItsSkuAndCountsDown()
    {
        StartGame("MONEY");
        Host.Send("AppUnityBridge", "_FetchPropListCallback", Props);
        Host.Tap("Float/FloatSpecialContainer/Button");
        Host.Frame();
        Host.Tap("SpecialPanel(Clone)/BuyBtn");
        // For the money user, the purchase takes the deal's sku, cash, its product id and its
        // price from Props.
        Assert.Equal(new object[] { "sku.deal", "cash", "p.deal", "3.99" }, Args("purchase").Take(4));

        Host.Send("AppUnityBridge", "_FetchUserPackageCallback", "{\"GamePackages\":[{\"property_id\":\"miner_deal\",\"remain_time\":60000}]}");
        Host.Wait(2);
        Assert.Null(GameObject.Find("SpecialPanel(Clone)"));
        // A remain_time of 60000 lasts 60 s, so 2 s later the button shows 00m:58s.
        Assert.Equal("00m:58s", Text("Float/FloatSpecialContainer/CoolDown"));
    }

    /// <summary>After a tap that starts the wheel: the reward types out and 20 coins pay (slot + 1) hours in equal parts.</summary>
    void SpinPays(List<double> money, double hour)
    {
        double before = Money();
        // After 7.5 s the wheel has stopped and the reward label has finished typing.
        Host.Wait(7.5f);
        // For example, slot 2 with a unit of 7200 gives 3 × 7200 = 21600.
        double reward = (Slot() + 1) * hour;
        Assert.Equal(new MoneyNumber(reward).ToStringConvert(), Text("IdleSpinPanel(Clone)/RewardLabel"));
        money.Clear();
        Host.Wait(6.5f);
        Assert.Equal(20, money.Count);
        // Each payout adds reward / 20. For 21600, the third total is before + 3240, compared to 6
        // decimal places.
        for (int i = 0; i < 20; i++) Assert.Equal(before + (i + 1) * reward / 20, money[i], 6);
    }

    /// <summary>The slot the wheel stands on, 60 degrees a slot.</summary>
    static int Slot() => (int)Math.Round((360 - Host.Find("SpinContainer/WheelContainer").transform.localEulerAngles.z) % 360 / 60);
    /// <summary>
    /// Android and AndroidArgs are indexed alike, so the last index of a method name in the call
    /// log picks that call's arguments.
    /// </summary>
    object[] Args(string method) => AndroidArgs[Android.LastIndexOf(method)];
    static double Money() => MinerGameDataCenter.Instance.GameStatus.CurrentMoney.ToDouble();
    static double Speed() => MinerGameDataCenter.Instance.GetCoinSpeed().ToDouble();
    static FloatVideoBtn Button() => Host.Find("FloatX2VideoContainer").GetComponent<FloatVideoBtn>();
}
