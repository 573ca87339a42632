/*
 * Checks that the user type sent to DonaldPanel decides which game is added under it and which
 * Android calls follow, and that a good user's progress survives a restart.
 */
using Module;
using UnityEngine;
using Xunit;

/// <summary>J8 (the user type picks the game under DonaldPanel) and J9 (the good user's start and restart).</summary>
public class UserTypeTests : WorldTest
{
    /// <summary>
    /// Both "GOOD" and lowercase "money" are accepted. An unknown type adds nothing, and
    /// onDonaldStart is still sent but uiLoaded is not.
    /// </summary>
    [Theory]
    [InlineData("GOOD", "Sub Good User(Clone)")]
    [InlineData("money", "Sub Money User(Clone)")]
    [InlineData("rich", null)]
    public void UserTypeAddsItsGame(string userType, string game)
    {
        StartGame(userType);

        Transform panel = Host.Find("DonaldPanel").transform;
        Assert.Equal(game == null ? 0 : 1, panel.childCount);
        Assert.Contains("onDonaldStart", Android);
        if (game == null)
        {
            Assert.DoesNotContain("uiLoaded", Android);
            return;
        }
        Assert.Equal(game, panel.GetChild(0).name);
        Assert.True(Android.IndexOf("onDonaldStart") < Android.IndexOf("uiLoaded"));
        bool money = userType == "money";
        // Only the money user asks for its miner status and prop list, and only it is not a good
        // user.
        Assert.Equal(money, Android.Contains("getMinerStatus") && Android.Contains("fetchPropList"));
        Assert.Equal(!money, GameManager.Instance.IsGoodUser);
    }

    [Fact]
    public void GoodUserStartsNewAndRestartKeepsWhatWasSaved()
    {
        StartGame();

        Transform grid = Host.Find("Items/Grid").transform;
        Assert.Equal(MinerGameDataCenter.Instance.Consumptions.Count, grid.childCount);
        Assert.Equal("ConsumptionItem(Clone)", grid.GetChild(0).name);
        Assert.Equal("tab_4_active", Host.Find("Tabs/tab4").GetComponent<UISprite>().spriteName);
        Assert.Equal("1000", Text("TitleBar/CoinValue"));
        Assert.True(MinerGameDataCenter.Instance.Characters[0].State.active);
        Assert.NotNull(Host.Find("Humans/Worker"));
        Assert.Equal("Speed: 2 Coins/s\nChest: 0/200", Text("StatusDesc"));

        // Diamonds, chest coins, a business level and a paid Auto Collect, then a restart.
        Host.Send("AppUnityBridge", "_ChangeDiamonds", "300");
        Host.Send("AppUnityBridge", "_AddExtraBoxCoins", "50");
        Host.Tap("tab2");
        Host.Tap("BussinessItem(Clone)/Button");
        Host.Tap("tab4");
        PurchaseAnswer = true;
        // Auto Collect is paid at once because PurchaseAnswer is true. The 50 chest coins were
        // added before it was bought, so they stay in the chest.
        UICamera.Notify(Host.Find("Items/Grid").transform.GetChild(1).Find("Button").gameObject, "OnClick", null);
        Restart();
        StartGame();

        // Coins, diamonds, speed, chest, the character's state and the Auto Collect mark all come
        // back from the saved data.
        Assert.Equal("980", Text("TitleBar/CoinValue"));
        Assert.Equal("300 `", Text("Money"));
        Assert.Equal("Speed: 3 Coins/s\nChest: 50/200", Text("StatusDesc"));
        Assert.True(MinerGameDataCenter.Instance.Characters[0].State.active);
        Transform autoCollect = Host.Find("Items/Grid").transform.GetChild(1);
        Assert.Equal("Auto Collect", autoCollect.Find("Name").GetComponent<UILabel>().text);
        Assert.True(autoCollect.Find("ActivedMark").gameObject.activeSelf);
    }

}
