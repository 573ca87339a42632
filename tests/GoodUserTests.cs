using System.Collections.Generic;
using System.Linq;
using Entity.Game.Base;
using Module;
using UnityEngine;
using Xunit;

/// <summary>The good-user game: J10 to J14, the looks (J24) and the status (J25).</summary>
public class GoodUserTests : WorldTest
{
    /// <summary>
    /// xUnit builds a new instance for each test, so every test begins from a freshly started game.
    /// </summary>
    public GoodUserTests()
    {
        StartGame();
    }

    /// <summary>
    /// Every helper below reads this singleton, so test state lives in it rather than in the test
    /// class.
    /// </summary>
    static MinerGameDataCenter Data => MinerGameDataCenter.Instance;
    static double Chest => Data.GameStatus.current_box_coins.ToDouble();
    static double Money => Data.GameStatus.CurrentMoney.ToDouble();
    /// <summary>
    /// GameObject.Find returns null for inactive objects, so this reports whether the object is
    /// active in the scene, not merely whether it exists.
    /// </summary>
    static bool Active(string path) => GameObject.Find(path) != null;
    /// <summary>
    /// Entries are taken by child position under the open tab's grid, so an index means whatever
    /// that tab currently lists.
    /// </summary>
    static Transform Item(int index) => Host.Find("Items/Grid").transform.GetChild(index);

    /// <summary>A touch on an object that a path cannot single out (the n-th list entry).</summary>
    static void Touch(Transform t)
    {
        // The press, one frame, the release and the click are sent in that order so that handlers
        // reacting to either press or click both fire, with a frame in between for press-driven
        // changes.
        UICamera.Notify(t.gameObject, "OnPress", true);
        Host.Frame();
        UICamera.Notify(t.gameObject, "OnPress", false);
        UICamera.Notify(t.gameObject, "OnClick", null);
    }

    static void AddMoney(double amount)
    {
        // The amount goes through the host bridge as text, the same route the host uses.
        Host.Send("AppUnityBridge", "_AddExtraCurMoney", amount.ToString());
    }

    static void Buy(string amount)
    {
        // Opening the quick-buy bar comes first so that the amount button, such as "x10" or "Max",
        // can be reached.
        Host.Tap("QuickBuyBar/Button");
        Host.Tap("QuickBuyBar/BuyMore/" + amount);
        // The wait lets the choice take effect before the caller reads the upgrade labels.
        Host.Wait(0.5f);
    }

    /// <summary>The coins of a shower, counted as they fly over the next two seconds.</summary>
    static int Shower()
    {
        // A set counts each coin once even though it stays under Effects for many frames.
        var seen = new HashSet<GameObject>();
        // Frame() sits in the loop's increment, so 60 frames pass and each one is scanned before
        // the next advances.
        for (int i = 0; i < 60; i++, Host.Frame())
            foreach (Transform t in Host.Find("Effects").transform)
                if (t.name == "Coin(Clone)") seen.Add(t.gameObject);
        return seen.Count;
    }

    [Fact]
    public void HammerEarnsOnceASecondWhileTappingUpToAFullChest()
    {
        // One tap: the burst ends 0.3 s later; the loop's second still lands at the idle speed.
        Host.Tap("Make More Button");
        Host.Wait(2);
        // At the idle speed of 2 a second, one tick after two seconds gives 2 coins.
        Assert.Equal(2, Chest);

        for (int i = 0; i < 20; i++)
        {
            Host.Tap("Make More Button");
            Host.Wait(0.1f);
        }
        // 2.7 s of fast taps: two ticks of 6, then one at the idle speed after the burst.
        Assert.Equal(3f, Data.TapRotationalSpeed);
        // Traced: 2 already there + 6 + 6 = 14.
        Assert.Equal(14, Chest);
        Host.Wait(2);
        // The next tick after the burst ends adds the idle 2, giving 16.
        Assert.Equal(16, Chest);
        // 21 clicks: the single tap plus the 20 taps of the loop.
        Assert.Equal(21, Sounds.Count(s => s == "make_more_click"));
        Assert.Contains("Tick", Sounds);

        // 16 + 183 = 199, one short of the capacity of 200, so the next tick overflows.
        Host.Send("AppUnityBridge", "_AddExtraBoxCoins", "183");
        for (int i = 0; i < 20; i++)
        {
            Host.Tap("Make More Button");
            Host.Wait(0.1f);
        }
        // The chest stops at its capacity of 200 however long the tapping goes on.
        Assert.Equal(200, Chest);
        Host.Wait(1);

        // Auto Make (the shop's first entry): coins every second without taps.
        Host.Tap("Collect Button");
        // The collect tap opens the shop and also empties the chest, so the chest restarts from 0
        // before Auto Make is bought.
        Touch(Item(0).Find("Button"));
        Assert.True(PlayerPrefs.HasKey(Const.KEY_AUTO_MAKE));
        Host.Wait(2);
        // Two seconds at 2 coins a second with no taps gives 4.
        Assert.Equal(4, Chest);
    }

    [Fact]
    public void CollectBanksTheChestAndEveryFewCollectsOffersTheVideo()
    {
        Host.Tap("Collect Button");
        // An empty chest banks nothing and shows no coin shower.
        Assert.Equal(0, Shower());
        Assert.Equal(1000, Money);

        Host.Send("AppUnityBridge", "_AddExtraBoxCoins", "100");
        Host.Tap("Collect Button");
        // A 100-coin collect flies 50 coins.
        Assert.Equal(50, Shower());
        Assert.Equal((0d, "1100"), (Chest, Text("TitleBar/CoinValue")));

        // The first round starts at i = 1 because the 100-coin collect above already counts toward
        // the six that bring up the video panel.
        for (int round = 0; round < 2; round++)
        {
            for (int i = round == 0 ? 1 : 0; i < 6; i++)
            {
                Host.Send("AppUnityBridge", "_AddExtraBoxCoins", "100");
                Host.Tap("Collect Button");
            }
            Host.Frame();
            // The sixth collect opens the panel and leaves its 100 coins in the chest instead of
            // banking them.
            Assert.Equal(100, Chest);
            Assert.Equal("“You have got 100 coins!”", Text("Video2XPanel(Clone)/CollectReward"));
            Host.Tap("Video2XPanel(Clone)/" + (round == 0 ? "CloseBtn" : "WatchBtn"));
            Host.Frame();
            Assert.False(Active("Video2XPanel(Clone)"));
            Assert.Equal(0, Chest);
            // Round 0: 1100 + 4 × 100 banked + 100 on closing = 1600. Round 1: 1600 + 5 × 100 +
            // 100 on watching = 2200.
            Assert.Equal(round == 0 ? 1600 : 2200, Money);
        }

        // The host's video result is echoed back with the same arguments that the last playVideo
        // call sent.
        string video = (string)AndroidArgs[Android.LastIndexOf("playVideo")][0];
        Assert.Equal("{\"playVideoFrom\":1,\"rewardNumber\":100}", video);
        Host.Send("Float/FloatX2VideoContainer", "playResult", video);
        // The video result pays the 100 reward once more: 2200 + 100 = 2300.
        Assert.Equal("2300", Text("TitleBar/CoinValue"));
    }

    [Fact]
    public void BusinessUpgradesBuyTheChosenLevelsAndShowTheLastUnlockCrossed()
    {
        Host.Tap("tab2");
        // Item 1 of the business tab is the hammer here, and its first level costs 20, which
        // leaves 980.
        Touch(Item(1).Find("Button"));
        Assert.Equal(("Lv.1", "980 &"), (Text("Items/Grid/BussinessItem(Clone)/Level"), Text("Money")));
        Host.Frame();
        // The first hammer level adds 1 coin a second to the base of 2.
        Assert.Equal("Speed: 3 Coins/s\nChest: 0/200", Text("StatusDesc"));

        Buy("x10");
        string[] levelUps = Enumerable.Range(0, 5).Select(i => Item(i).Find("Button/LevelUp").GetComponent<UILabel>().text).ToArray();
        // After choosing x10, each entry shows how many levels one tap will buy.
        Assert.Equal(new[] { "Level Up 5", "Level Up 10", "Level Up 3", "Level Up 1", "Level Up 1" }, levelUps);
        Touch(Item(1).Find("Button"));
        // 1 + 10 gives level 11, and the name changes to the tier reached.
        Assert.Equal(("Lv.11", "Iron Hammer"), (Text("Items/Grid/BussinessItem(Clone)/Level"), Text("Items/Grid/BussinessItem(Clone)/Name")));

        Buy("Max");
        AddMoney(100000);
        Touch(Item(1).Find("Button"));
        // With Max and ample money, one tap takes the hammer to level 56.
        Assert.Equal("Lv.56", Text("Items/Grid/BussinessItem(Clone)/Level"));
        Assert.Equal("Golden Hammer", Text("Items/Grid/BussinessItem(Clone)/Name"));
        Assert.Equal(("tab_icon_hammer4", "Makemore_Img_Hammer4"), (Sprite("Items/Grid/BussinessItem(Clone)/Icon"), Sprite("Scene/Hammer/Mask")));

        // The level, name and scene sprite must come back after a restart, so they are read from
        // saved state.
        Restart();
        StartGame();
        Host.Tap("tab2");
        Assert.Equal(("Lv.56", "Golden Hammer"), (Text("Items/Grid/BussinessItem(Clone)/Level"), Text("Items/Grid/BussinessItem(Clone)/Name")));
        Assert.Equal("Makemore_Img_Hammer4", Sprite("Scene/Hammer/Mask"));
    }

    [Fact]
    public void CharacterUnlocksWithTheMoneyShownAtOnceAndSwitches()
    {
        AddMoney(2000);
        Host.Tap("tab1");
        Touch(Item(1).Find("Button"));
        // 1000 + 2000 − 2500 for the character leaves 500, shown at once on both the tab and the
        // title bar.
        Assert.Equal(("500 &", "500"), (Text("Money"), Text("TitleBar/CoinValue")));
        Assert.True(Data.Characters[1].State.active);
        Assert.False(Data.Characters[0].State.active);
        Assert.True(Item(1).Find("SelectMark").gameObject.activeSelf);
        Assert.Equal(("Makemore_Img_Hand1_1", "Makemore_Img_Hand2_1"), (Sprite("Scene/Hands/Hand1"), Sprite("Scene/Hands/Hand2")));
        Assert.True(Active("Humans/Foreman") && !Active("Humans/Worker"));
        Host.Frame();
        // The unlocked character raises the speed from 2 to 16.
        Assert.Equal("Speed: 16 Coins/s\nChest: 0/200", Text("StatusDesc"));

        // Switching back to the already unlocked first character costs nothing: the money stays
        // 500.
        Touch(Item(0));
        Touch(Item(0));
        Host.Frame();
        Assert.True(Data.Characters[0].State.active && !Data.Characters[1].State.active);
        Assert.Equal("Makemore_Img_Hand1_0", Sprite("Scene/Hands/Hand1"));
        Assert.True(Active("Humans/Worker") && !Active("Humans/Foreman"));
        Assert.Equal("Speed: 2 Coins/s\nChest: 0/200", Text("StatusDesc"));
        Assert.Equal(500, Money);
    }

    [Fact]
    public void DecorationsBuyAndUpgradeWithTheirPercentsAndLooks()
    {
        AddMoney(20000);
        Host.Tap("tab3");
        // Before purchase, the description already shows the first level's percentage.
        Assert.Equal("[74f2ff]+10% Idle Speed  [ffffff]permanently", Item(0).Find("Revenue").GetComponent<UILabel>().text);
        Touch(Item(0).Find("BuyButton"));
        Assert.True(Active("Scene/Cat/Mask") && Active("Scene/Cat/Light"));
        // One level of the first decoration multiplies idle revenue by 1.1.
        Assert.Equal(1.1f, Data.IdleRevenueMultiplier, 5);
        Touch(Item(0).Find("Button"));
        Assert.Equal("Lv.2", Item(0).Find("Level").GetComponent<UILabel>().text);
        Assert.Equal("[74f2ff]+20% Idle Speed  [ffffff]permanently", Item(0).Find("Revenue").GetComponent<UILabel>().text);
        // After the upgrade the button shows the next step's gain and its cost.
        Assert.Equal(("+10% Revenue", "7260 &"), (Item(0).Find("Button/Delta").GetComponent<UILabel>().text, Item(0).Find("Button/Cost").GetComponent<UILabel>().text));

        Touch(Item(1).Find("BuyButton"));
        Touch(Item(2).Find("BuyButton"));
        Assert.True(Active("Scene/Humans/Worker/Glasses") && Active("Scene/Humans/Worker/Hat"));
        // The tap multiplier reaches 3.6, and the hat takes 2% off costs, giving 0.98.
        Assert.Equal(3.6, Data.TapRevenueMultiplier, 5);
        Assert.Equal(0.98, Data.CostMultiplier, 5);
        Assert.Equal("[74f2ff]Upgrade Cost 2% [ffffff]lower", Item(2).Find("Revenue").GetComponent<UILabel>().text);
        Host.Tap("tab2");
        // The business cost is shown with the 0.98 multiplier applied: 98.
        Assert.Equal("98 &", Item(0).Find("Button/Cost").GetComponent<UILabel>().text);
        // Starting money plus the added 20000, less the decoration buy (1500), its upgrade (3300),
        // the glasses (800) and the hat (3000).
        Assert.Equal(20000 + 1000 - 1500 - 3300 - 800 - 3000, Money, 2);
    }

    [Fact]
    public void DecorationUpgradesGiveTheMultipliersARestartGives()
    {
        AddMoney(1e6);
        Host.Tap("tab3");
        // Each index is bought at level 0 and upgraded after that, so this gives levels 3, 2 and 2
        // for the three decorations.
        foreach (int i in new[] { 0, 0, 0, 1, 1, 2, 2 })
            Touch(Item(i).Find(Data.Decorations[i].State.level == 0 ? "BuyButton" : "Button"));
        // Restart and StartGame sit in the loop's increment, so run 1 checks the same values after
        // a restart, proving they were saved.
        for (int run = 0; run < 2; run++, Restart(), StartGame())
        {
            // Level 3 of the first decoration gives 1.3. Level 2 of the glasses gives 3 × 1.4.
            // Level 2 of the hat gives 0.96.
            Assert.Equal(1.3, Data.IdleRevenueMultiplier, 5);
            Assert.Equal(3 * 1.4, Data.TapRevenueMultiplier, 5);
            Assert.Equal(0.96, Data.CostMultiplier, 5);
        }
    }

    [Fact]
    public void HatLowersTheCharacterCostShownAndTaken()
    {
        AddMoney(20000);
        Host.Tap("tab3");
        Touch(Item(2).Find("BuyButton"));
        Touch(Item(2).Find("Button"));
        for (int run = 0; run < 2; run++, Restart(), StartGame())
        {
            Host.Tap("tab1");
            // The lowered price is checked both before and after a restart.
            Assert.Equal("2400 &", Item(1).Find("Button/Cost").GetComponent<UILabel>().text);
        }
        Host.Tap("tab1");
        Touch(Item(1).Find("Button"));
        // 21000 − 3000 (hat) − 7500 (hat upgrade) − 2400 (character) shows that the lowered price
        // is also the one taken.
        Assert.Equal(21000 - 3000 - 7500 - 2400, Money, 2);
    }

    [Fact]
    public void DecorationBuyButtonFollowsTheMoneyWhileTheTabIsOpen()
    {
        Host.Tap("tab3");
        // With the starting money the buy button shows as disabled.
        Assert.Equal("tab_item_upgrade_disable", Item(0).Find("BuyButton").GetComponent<UISprite>().spriteName);
        AddMoney(100000);
        // No tab reopen happens between these lines, so the sprite has to follow the money change
        // by itself.
        Assert.Equal("tab_item_upgrade_able", Item(0).Find("BuyButton").GetComponent<UISprite>().spriteName);
        Touch(Item(0).Find("BuyButton"));
        Assert.Equal(1, Data.Decorations[0].State.level);
    }

    [Fact]
    public void GlassesAndACharacterChangeFlashTheActiveHuman()
    {
        AddMoney(10000);
        Host.Tap("tab3");
        Host.Wait(0.5f);
        Touch(Item(1).Find("BuyButton"));
        // Buying the glasses lights up the worker, the human active at that moment.
        Assert.True(Active("Humans/Worker/Light"));
        Host.Wait(0.5f);
        Host.Tap("tab1");
        Touch(Item(1).Find("Button"));
        // After the switch, the flash plays on the foreman and not on the worker.
        Assert.True(Active("Humans/Foreman/Light") && !Active("Humans/Worker/Light"));
    }

    [Fact]
    public void BusinessLooksReachTheSceneWithTheirFlashes()
    {
        Host.Tap("tab2");
        Buy("Max");
        for (int i = 0; i < 5; i++)
        {
            // Money is topped up before each touch, so every business entry reaches its highest
            // tier.
            AddMoney(1e9);
            Touch(Item(i).Find("Button"));
        }
        Assert.Equal(new[] { "Makemore_Img_Chest3", "Makemore_Img_Chest3_Bottom", "Makemore_Img_Chest3_Light" },
            new[] { Sprite("Chest Group/env_chest"), Sprite("env_chest/Bottom"), Sprite("env_chest/Light") });
        Assert.Equal(("Makemore_Img_Hammer4", "Makemore_Img_Ore4", "Makemore_Img_Desk3"), (Sprite("Hammer/Mask"), Sprite("Material/Mask"), Sprite("Desk/Mask")));
        Assert.Equal("Makemore_Bg_Top4", Sprite("Background/Top"));
        Assert.Equal("1B1B2FFF", Util.ColorUtils.ColorToHex(Host.Find("Background/Bottom").GetComponent<UISprite>().color));
        Assert.Equal("E0C060FF", Util.ColorUtils.ColorToHex(Host.Find("env_brick/Brick2").GetComponent<UISprite>().color));
        string[] lights = { "env_chest/Light", "Hammer/Light", "Material/Light", "Desk/Light" };
        // Each look change flashes its light; all four are off again 0.6 s later.
        Assert.All(lights, l => Assert.True(Active(l)));
        Host.Wait(0.6f);
        Assert.All(lights, l => Assert.False(Active(l)));
    }

    [Fact]
    public void StatusShowsSpeedChestFullnessTappingFaceAndFrames()
    {
        Assert.Equal("Speed: 2 Coins/s\nChest: 0/200", Text("StatusDesc"));
        // An empty chest shows the few-coins pile and no notification.
        Assert.True(!Active("StatusArea/status_notification") && Active("Chest Group/Few Coins") && !Active("Chest Group/Many Coins"));
        Assert.Equal("Makemore_Img_Expression1", Sprite("Humans/Emoji"));
        Host.Tap("Make More Button");
        Host.Wait(0.1f);
        Assert.Equal("Makemore_Img_Expression2", Sprite("Humans/Emoji"));
        // One tap changes the face and triples the speed, 2 × 3 = 6.
        Assert.Equal("Speed: 6 Coins/s\nChest: 0/200", Text("StatusDesc"));
        Host.Wait(0.5f);

        Host.Send("AppUnityBridge", "_AddExtraBoxCoins", "500");
        Host.Frame();
        // 500 added to an empty chest clamps to 200; by then the burst has ended and the speed is
        // back to 2.
        Assert.Equal("Speed: 2 Coins/s\nChest: 200/200", Text("StatusDesc"));
        Assert.True(Active("StatusArea/status_notification") && !Active("Chest Group/Few Coins") && Active("Chest Group/Many Coins"));
        Assert.Equal("Makemore_Img_Expression1", Sprite("Humans/Emoji"));

        var coin = new HashSet<string>();
        var shine = new HashSet<string>();
        // 90 frames are long enough for both animations to run through every sprite they use.
        for (int i = 0; i < 90; i++, Host.Frame())
        {
            coin.Add(Sprite("Animations/Coin Spin"));
            shine.Add(Sprite("Animations/Button Shine"));
        }
        // The sets are sorted so the comparison ignores the order in which frames came up.
        Assert.Equal(Enumerable.Range(0, 6).Select(i => "coin_spin" + i), coin.OrderBy(s => s));
        Assert.Equal(Enumerable.Range(1, 4).Select(i => "btn_shine" + i), shine.OrderBy(s => s));
    }

    [Theory]
    [InlineData("Hammer", 1, 1000, 1, 20, 1)]
    [InlineData("Hammer", 10, 1000, 10, 350.9747, 10)]
    [InlineData("Hammer", -1, 1000, 17, 977.6735, 17.13824)]
    [InlineData("Hammer", -1, 10, 1, 20, 1)]
    [InlineData("Box", 10, 1000, 5, 820.7031, 542.586)]
    [InlineData("Pet", -1, 100000, 1, 1500, 0.1)]
    public void FiguresPerLevelAndLevelsATapBuys(string id, int interval, double money, int levels, double cost, double delta)
    {
        // Id "Box" selects the container, "Pet" the first decoration, and anything else the first
        // business, so the cases share one BaseProp path.
        BaseProp prop = id == "Box" ? Data.Container : id == "Pet" ? Data.Decorations[0] : (BaseProp)Data.BusinessInfos[0];
        Data.GameStatus.CurrentMoney = money;
        GameManager.Instance.GlobalUpgradeInterval = interval;
        // The upgrade interval is set before this call because CountSupportSkipLevel works out the
        // level count from it and from the money.
        prop.CountSupportSkipLevel();
        // With interval −1 the count follows the money: 17 hammer levels with 1000 and a single
        // level with 10. The pet gets 1 level even with 100000.
        Assert.Equal(levels, prop.UpgradeInterval);
        Assert.Equal(cost, prop.CurrentCost().ToDouble(), 2);
        Assert.Equal(delta, prop.DeltaRevenue().ToDouble(), 3);
        // Rows that cannot afford the cost, such as 10 against 20, stop before trying the upgrade.
        if (money < cost) return;

        double before = prop.CurrentRevenue().ToDouble();
        prop.Upgrade();
        // Props start at level 0, so the level reached equals the number of levels bought.
        Assert.Equal(levels, prop.State.level);
        // The revenue rises by exactly the delta that was shown, and the money falls by exactly
        // the cost shown.
        Assert.Equal(before + delta, prop.CurrentRevenue().ToDouble(), 2);
        Assert.Equal(money - cost, Money, 2);
    }

    [Fact]
    public void UpgradesShortOfMoneyDoNothing()
    {
        Host.Tap("tab2");
        Assert.Equal("tab_item_upgrade_disable", Item(4).Find("Button").GetComponent<UISprite>().spriteName);
        // A disabled business, decoration or character button must leave all levels and the money
        // unchanged.
        Touch(Item(4).Find("Button"));
        Host.Tap("tab3");
        Touch(Item(2).Find("BuyButton"));
        Host.Tap("tab1");
        Assert.Equal("tab_item_upgrade_disable", Item(2).Find("Button").GetComponent<UISprite>().spriteName);
        Touch(Item(2).Find("Button"));
        // Touching the locked character's entry itself does not select it: character 0 stays
        // active.
        Touch(Item(2));
        Assert.Equal((0, 0, 0), (Data.BusinessInfos[3].State.level, Data.Decorations[2].State.level, Data.Characters[2].State.level));
        Assert.Equal(1000, Money);
        Assert.True(Data.Characters[0].State.active);
    }

    [Fact]
    public void CoinSpeedIdleAndTapping()
    {
        // The base speed of 2 is multiplied by the idle multiplier (1.5 → 3) and by the tap speed
        // (3 × 2 = 6, 3 × 3 = 9).
        Assert.Equal(2, Data.GetCoinSpeed().ToDouble());
        Data.ChangeIdleMultipler(1.5f);
        Assert.Equal(3, Data.GetCoinSpeed().ToDouble());
        Data.TapRotationalSpeed = 2;
        Assert.Equal(6, Data.GetCoinSpeed().ToDouble(), 5);
        Data.TapRotationalSpeed = 3;
        Assert.Equal(9, Data.GetCoinSpeed().ToDouble(), 5);
    }

    [Fact]
    public void ChestClampsAtCapacityAndReportsFullEachTime()
    {
        int full = 0;
        Data.chestFullEvent += () => full++;
        // 150 fits below the capacity of 200, so no full event fires.
        Data.AddBoxCoins(150);
        Assert.Equal((150d, 0), (Chest, full));
        // 150 + 100 clamps to 200 and fires once; adding 1 more to a full chest fires again.
        Data.AddBoxCoins(100);
        Assert.Equal((200d, 1), (Chest, full));
        Data.AddBoxCoins(1);
        Assert.Equal((200d, 2), (Chest, full));
    }

    [Fact]
    public void SwitchCharacterIgnoresLockedAndActive()
    {
        // The locked character 1 is ignored, and switching to the already active character 0 is
        // also ignored, so the speed, hands and worker stay as they were.
        GameManager.Instance.SwitchCharacter(Data.Characters[1]);
        GameManager.Instance.SwitchCharacter(Data.Characters[0]);
        Assert.True(Data.Characters[0].State.active);
        Assert.False(Data.Characters[1].State.active);
        Assert.Equal(2, Data.GameStatus.production_speed.ToDouble());
        Assert.Equal("Makemore_Img_Hand1_0", Sprite("Scene/Hands/Hand1"));
        Assert.True(Active("Humans/Worker"));
    }
}
