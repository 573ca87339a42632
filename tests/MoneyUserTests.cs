/*
 * Plays the game as a paying user whose data comes from the host. A test switches the user type,
 * then sends the host's status and product list as JSON callbacks, which build a prop grid and two
 * floating buttons. Package callbacks then drive the countdowns, active marks and scene looks.
 * Prop and Package assemble those JSON strings, and StartMoneyUser sends them in the order the
 * game expects before advancing one frame. Assertions read scene objects and the Android calls the
 * game records, such as purchase, collectMiner and checkShowBigWin.
 */
using System.Linq;
using Entity.Prop;
using FloatBtn;
using Module;
using UnityEngine;
using Xunit;

/// <summary>J20: the money user's game, driven by the host's answers.</summary>
public class MoneyUserTests : WorldTest
{
    /// <summary>
    /// The host's status: 2 coins a second, an extra 1 while tapping, and a chest capacity of 100.
    /// </summary>
    const string Status = "{\"production_speed\":2,\"extra_coin_speed\":1,\"box_capacity\":100,\"current_box_coins\":0}";

    static string Prop(string productId, string property, string sku, string place)
    {
        // Each product holds one content entry with the given property and a duration of 3600,
        // priced at 0.99. The place decides where the product appears.
        return "{\"ProductId\":\"" + productId + "\",\"GameProduct\":{\"content\":[{\"property_id\":\"" + property +
               "\",\"duration_time\":3600}],\"purchase_methods\":[],\"desc\":\"d\",\"name\":\"" + productId +
               "\",\"sku\":\"" + sku + "\"},\"price\":0.99,\"place\":\"" + place + "\"}";
    }

    static string Package(params (string property, long remain)[] packages)
    {
        // A remain_time of −1 or 0 makes a package active or for sale; other positive values are
        // countdowns in milliseconds.
        return "{\"GamePackages\":[" + string.Join(",", packages.Select(p =>
            "{\"property_id\":\"" + p.property + "\",\"remain_time\":" + p.remain + "}")) + "]}";
    }

    /// <summary>A money user with the host's status and these props, one frame on.</summary>
    static void StartMoneyUser(params string[] props)
    {
        // The user type is switched before the status and props arrive, so those callbacks are
        // handled as a money user's.
        Host.Send("DonaldPanel", "_CallChangeUserType", "MONEY");
        Host.Send("AppUnityBridge", "_MinerStatusCallback", Status);
        Host.Send("AppUnityBridge", "_FetchPropListCallback", "{\"PropList\":[" + string.Join(",", props) + "]}");
        Host.Frame();
    }

    static Transform Item(int index)
    {
        // The entries are read from the money prop grid, not from the ordinary game's list.
        return GameManager.Instance.MoneyPropGrid.transform.GetChild(index);
    }

    static bool Shown(Transform item, string child)
    {
        return item.Find(child).gameObject.activeSelf;
    }

    [Fact]
    public void MoneyUserGameRunsOnHostAnswers()
    {
        StartMoneyUser(Prop("p1", "game_miner_golden_tool", "giftgame_game_miner_golden_tool", "bottom_list"),
            Prop("p2", "game_miner_store_level_up", "giftgame_game_miner_store_level_up", "bottom_list"),
            Prop("p3", "game_miner_glasses", "giftgame_special", "special_deal"),
            Prop("p4", "game_miner_speed_up", "giftgame_video", "video"));

        // Only the two bottom_list products go into the grid. The special_deal and video ones go
        // to their floating buttons.
        Assert.Equal(2, GameManager.Instance.MoneyPropGrid.transform.childCount);
        Assert.Equal("$0.99", Item(0).Find("Price").GetComponent<UILabel>().text);
        // An unowned product shows its disabled icon.
        Assert.Equal("Makemore_Skill3_Disable", Item(1).Find("Icon").GetComponent<UISprite>().spriteName);
        Assert.Equal("p3", Host.Find("FloatSpecialContainer").GetComponent<FloatSpecialBtn>().PropInfo.ProductId);
        Assert.Equal("p4", Host.Find("FloatX2VideoContainer").GetComponent<FloatVideoBtn>().PropInfo.ProductId);
        Assert.Equal("Speed: 2 Coins/s\nChest: 0/100", Text("StatusDesc"));

        // A prop tap buys its sku.
        Host.Tap("Prop Grid/PropItem(Clone)");
        object[] purchase = AndroidArgs[Android.LastIndexOf("purchase")];
        // The purchase call carries the sku, then "cash", then the product id.
        Assert.Equal(new object[] { "giftgame_game_miner_golden_tool", "cash", "p1" }, purchase.Take(3));

        // The bought props: a countdown, an active one, the special deal; the looks; the status asked again.
        int statusAsks = Android.Count(m => m == "getMinerStatus");
        // A remain of 2000 shows as 0:00:02, −1 as active, and 60000 as the special deal's
        // countdown.
        Host.Send("AppUnityBridge", "_FetchUserPackageCallback", Package(("game_miner_golden_tool", 2000),
            ("game_miner_store_level_up", -1), ("game_miner_glasses", 60000)));
        Host.Frame();
        // Each package answer makes the game ask the host for its status again.
        Assert.Equal(statusAsks + 1, Android.Count(m => m == "getMinerStatus"));
        Assert.True(Shown(Item(0), "CoolDown") && !Shown(Item(0), "Price"));
        Assert.Equal("0:00:02", Item(0).Find("CoolDown").GetComponent<UILabel>().text);
        Assert.True(Shown(Item(1), "ActiveIcon") && !Shown(Item(1), "CoolDown"));
        // The owned props change the hammer and the chest, and put glasses on the worker.
        Assert.Equal("Makemore_Img_Gold axe ", Host.Find("Hammer/Mask").GetComponent<UISprite>().spriteName);
        Assert.Equal("Makemore_Img_Chest2", Host.Find("Chest Group/env_chest").GetComponent<UISprite>().spriteName);
        Assert.True(Host.Find("Humans/Worker").transform.Find("Glasses").gameObject.activeSelf);
        Assert.DoesNotContain("fetchUserPackage", Android);
        // When the 2-second countdown ends the game fetches packages again, and after 2.1 s the
        // 60-second special shows 58 s left.
        Host.Wait(2.1f);
        Assert.Contains("fetchUserPackage", Android);
        Assert.Equal("00m:58s", Text("FloatSpecialContainer/CoolDown"));

        // Coins every second at the host's speed; a tap burst adds extra_coin_speed and is reported.
        var status = MinerGameDataCenter.Instance.GameStatus;
        int coins = status.current_box_coins.ToInt();
        Host.Wait(1);
        // The chest grows by the host's production speed of 2 each second.
        Assert.Equal(coins + 2, status.current_box_coins.ToInt());
        Host.Tap("Make More Button");
        Host.Tap("Make More Button");
        // During the burst the speed is production plus extra_coin_speed, 2 + 1; 0.5 s later it is
        // back to 2.
        Assert.Equal(3, MinerGameDataCenter.Instance.GetCoinSpeed().ToInt());
        Host.Wait(0.5f);
        Assert.Equal(2, MinerGameDataCenter.Instance.GetCoinSpeed().ToInt());
        string burst = (string)AndroidArgs[Android.IndexOf("refreshMinerStatus")][0];
        Assert.Contains("\"extra_coin_speed\":1", burst);
        Assert.Contains("\"click_count\":2", burst);

        // A collect reports the chest and leaves it to the host; the big win comes after the shower.
        int chest = status.current_box_coins.ToInt();
        Host.Tap("Collect Button");
        Assert.Equal("{\"expect_reward\":" + chest + ",\"production_speed\":2}", AndroidArgs[Android.IndexOf("collectMiner")][0]);
        // The collect only reports the expected reward and speed. The chest and money stay as they
        // are until the host answers.
        Assert.Equal(chest, status.current_box_coins.ToInt());
        Assert.Equal(0, status.CurrentMoney.ToInt());
        Assert.DoesNotContain("checkShowBigWin", Android);
        // A second collect while the coins land: one check for both, once all have landed.
        Host.Wait(0.3f);
        int again = status.current_box_coins.ToInt();
        Host.Tap("Collect Button");
        Host.Wait(2.5f);
        // Two collects 0.3 s apart lead to a single checkShowBigWin that carries the sum of both
        // chests.
        Assert.Equal(new object[] { (chest + again).ToString() }, AndroidArgs.Where((a, i) => Android[i] == "checkShowBigWin").Select(a => a[0]));
    }

    [Fact]
    public void PropsAndPackagesSkipWhatTheyDoNotKnow()
    {
        // p2 repeats p1's property and is still listed; p5 has an unknown place and appears
        // nowhere.
        StartMoneyUser(Prop("p1", "game_miner_golden_tool", "giftgame_game_miner_golden_tool", "bottom_list"),
            Prop("p2", "game_miner_golden_tool", "giftgame_game_miner_golden_tool", "bottom_list"),
            Prop("p5", "game_miner_glasses", "giftgame_other", "nowhere"));
        // A null answer and an empty PropsObject leave the listed props in place, as the child
        // count below shows.
        GameManager.Instance.OnGotProps(null);
        GameManager.Instance.OnGotProps(new PropsObject());

        Assert.Equal(2, GameManager.Instance.MoneyPropGrid.transform.childCount);
        Assert.Empty(Host.Find("FloatSpecialContainer").GetComponent<FloatSpecialBtn>().PropInfo.ProductId);

        // Only the first prop whose product holds the package's property is refreshed.
        Host.Send("AppUnityBridge", "_FetchUserPackageCallback", Package(("game_miner_golden_tool", -1)));
        Host.Frame();
        // The package reaches only p1, so p2 stays for sale.
        Assert.True(Shown(Item(0), "ActiveIcon"));
        Assert.True(Shown(Item(1), "Price") && !Shown(Item(1), "ActiveIcon"));
    }

    [Theory]
    [InlineData(60000, "CoolDown", "Makemore_Skill1_Pressed")]
    [InlineData(-1, "ActiveIcon", "Makemore_Skill1_Pressed")]
    [InlineData(0, "Price", "Makemore_Skill1_Disable")]
    public void NextPackageShowsCountdownActiveOrForSale(long remain, string shown, string icon)
    {
        StartMoneyUser(Prop("p1", "game_miner_golden_tool", "giftgame_game_miner_golden_tool", "bottom_list"));
        // A first package with a running countdown comes first, so the second answer has to
        // replace an existing state.
        Host.Send("AppUnityBridge", "_FetchUserPackageCallback", Package(("game_miner_golden_tool", 5000)));
        Host.Wait(1);

        Host.Send("AppUnityBridge", "_FetchUserPackageCallback", Package(("game_miner_golden_tool", remain)));
        Host.Frame();
        Transform item = Item(0);
        // Exactly one of the three children is shown for each answer.
        foreach (string child in new[] { "CoolDown", "ActiveIcon", "Price" })
            Assert.Equal(child == shown, Shown(item, child));
        // Only a package with 0 left brings the MakeMore child back, alongside the price and the
        // disabled icon.
        Assert.Equal(remain == 0, Shown(item, "MakeMore"));
        Assert.Equal(icon, item.Find("Icon").GetComponent<UISprite>().spriteName);
        if (remain > 0)
            Assert.Equal("0:01:00", item.Find("CoolDown").GetComponent<UILabel>().text);
    }
}
