/*
 * Tests the pages and mini-games that the host drives by sending bridge messages to named objects.
 * Load changes scene through the bridge and waits for the change to finish. Checks then read
 * transforms, label text, sprites, and the sound and Android call lists, which some tests clear
 * first so that only later entries count. The wheels, slot machine, play counter, reward list and
 * clouds are each tested on their own scene, and the scene-change tests check which objects
 * survive a load.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The host-driven pages and mini-games (J1 to J7), reached as the host reaches them.</summary>
public class PagesTests : WorldTest
{
    /// <summary>The host's scene change, waited out.</summary>
    static void Load(string scene)
    {
        Host.Send("AppUnityBridge", "_ChangeScene", scene);
        // The change completes between 0.5 and 0.6 s (see the J7 test), so 0.7 s waits it out.
        Host.Wait(0.7f);
    }

    static Transform At(string path)
    {
        return Host.Find(path).transform;
    }

    [Fact]
    public void J1_OpeningWheelPaysTwentyCoinsThenEnds()
    {
        // The opening wheel appears without the left title-bar part and with a coin count of 0.
        Host.Send("StartSpin", "changeUIShow", "true");
        UILabel coins = Host.Find("StartSpin/TitleBar/CoinValue").GetComponent<UILabel>();
        Assert.Null(GameObject.Find("TitleBar/Left"));
        Assert.Equal("0", coins.text);

        Host.Tap("StartSpin/Pin");
        Host.Wait(1);
        // The second tap comes 1 s after the first; the coins stay at 0 until the wheel has
        // settled.
        Host.Tap("StartSpin/Pin");
        Host.Wait(9);
        Assert.Equal("0", coins.text);
        Host.Wait(1);
        int ticks = Sounds.Count(s => s == "spin_tick_sound");
        // The tick count must lie between 100 and 5580 / 30, which integer division makes 186.
        Assert.InRange(ticks, 100, 5580 / 30);
        Assert.Equal(180, At("StartSpin/Spin").localEulerAngles.z, 2);

        // The coin count runs up to 1000 over at most 150 frames.
        for (int i = 0; i < 150 && coins.text != "1000"; i++) Host.Frame();
        Assert.Equal("1000", coins.text);
        Host.Wait(0.6f);
        // The wheel stays up for 0.6 s after the count and is gone by 0.8 s, when onGameEnd is
        // sent once. No ticks are played after it settles.
        Assert.NotNull(GameObject.Find("StartSpin"));
        Assert.DoesNotContain("onGameEnd", Android);
        Host.Wait(0.2f);
        Assert.Null(GameObject.Find("StartSpin"));
        Assert.Equal(1, Android.Count(a => a == "onGameEnd"));
        Assert.Equal(ticks, Sounds.Count(s => s == "spin_tick_sound"));
    }

    [Fact]
    public void J2_HostWheelStopsAtTheComputedAngleAndButtonWorksOnlyWhenIdle()
    {
        Load("Spin");
        Host.Tap("GameStart/BtnMiddle");
        // A tap before any rotation sends doGameStartClick, and nothing else follows the scene
        // load.
        Assert.Equal(new[] { "doGameStartClick" }, Android.Skip(Android.IndexOf("onSceneLoaded") + 1));

        Host.Send("GameStart", "SpinBeginToRotate", "{\"rotate\":-1800,\"duration\":10}");
        Host.Wait(1);
        Android.Clear();
        Sounds.Clear();
        Host.Tap("GameStart/BtnMiddle");
        // While the wheel is turning, a tap only plays the not-working sound.
        Assert.Contains("spin_button_not_work", Sounds);
        Host.Send("GameStart", "SpinBeginToStop", "{\"rotate\":-1830,\"duration\":5}");
        Host.Wait(3);
        // This tap lands 3 s into a 5 s stop, while the wheel is still moving, so no start click
        // is sent.
        Host.Tap("GameStart/BtnMiddle");
        Host.Wait(2.1f);
        Assert.DoesNotContain("doGameStartClick", Android);
        // to = -360 - z % 360 + z + rotate = -2190, read back as 330.
        Assert.Equal(330, At("GameStart/WheelContainer").localEulerAngles.z, 2);
        Assert.Equal(new[] { "onGameEnd" }, Android);
        Host.Wait(10);
        // Ten more seconds leave the angle unchanged, so the wheel does not move again after
        // stopping.
        Assert.Equal(330, At("GameStart/WheelContainer").localEulerAngles.z, 2);
    }

    [Theory]
    [InlineData(true, -20, "spin_button_down")]
    [InlineData(false, -10, "spin_button_not_work")]
    public void J2_BtnMiddleSinksByWhetherItCanStart(bool idle, float sink, string sound)
    {
        Load("Spin");
        // A rotation started by the host makes the wheel busy before the press.
        if (!idle) Host.Send("GameStart", "SpinBeginToRotate", "{\"rotate\":-720,\"duration\":10}");
        GameObject button = Host.Find("GameStart/BtnMiddle");
        Sounds.Clear();
        UICamera.Notify(button, "OnPress", true);
        Host.Wait(0.3f);
        // The button sinks 20 when a start is possible and 10 when it is not; it always returns to
        // 0 on release.
        Assert.Equal(sink, button.transform.localPosition.y, 3);
        UICamera.Notify(button, "OnPress", false);
        Host.Wait(0.3f);
        Assert.Equal(0, button.transform.localPosition.y, 3);
        // Ticks from the busy wheel are filtered out so only the button's sounds are compared.
        Assert.Equal(new[] { sound, "spin_button_up" }, Sounds.Where(s => s != "spin_tick_sound"));
        Assert.Equal(idle, Android.Contains("doGameStartClick"));
    }

    /// <summary>
    /// Seed 1 makes reel 3 stop before reel 2: the spin must still end only when all three have
    /// settled.
    /// </summary>
    [Theory]
    [InlineData("4,4,4", true)]
    [InlineData("4,2,4", false)]
    public void J3_SlotSettlesOnTheHostsSymbols(string symbols, bool highlight)
    {
        Load("Slot");
        UnityEngine.Random.InitState(1);
        Host.Tap("BtnMiddle");
        // The tap before SlotBeginToRun is the only one counted; the tap while the reels run sends
        // nothing.
        Host.Send("SlotMachine", "SlotBeginToRun", null);
        Host.Wait(1);
        Host.Tap("BtnMiddle");
        Assert.Equal(1, Android.Count(a => a == "doGameStartClick"));
        Sounds.Clear();
        Host.Send("SlotMachine", "SlotBeginToStop", symbols);
        // The largest scale seen on the middle row during 300 frames shows whether the win
        // highlight played.
        float maxScale = 0;
        for (int i = 0; i < 300; i++)
        {
            Host.Frame();
            maxScale = Math.Max(maxScale, At("Line1/SlotItem2").localScale.x);
        }
        string[] ids = symbols.Split(',');
        for (int line = 0; line < 3; line++)
        {
            Assert.Equal("Slots_Img_Item" + ids[line], Sprite("Line" + line + "/SlotItem2"));
            for (int j = 0; j < 4; j++)
                Assert.Equal(320 - 160 * j, At("Line" + line + "/SlotItem" + j).localPosition.y, 2);
            Assert.Equal(1, At("Line" + line + "/SlotItem2").localScale.x, 3);
        }
        // Only three matching symbols grow the middle item past 1.5; every middle item ends back
        // at scale 1.
        Assert.Equal(highlight, maxScale > 1.5f);
        Assert.Equal(new[] { "slots_stop1", "slots_stop2", "slots_stop3" }, Sounds.Where(s => s.StartsWith("slots_stop")).OrderBy(s => s));
        Assert.Equal(1, Android.Count(a => a == "onGameEnd"));
    }

    [Fact]
    public void J4_PlayCounterShowsTimesAndFull()
    {
        Load("Spin");
        UILabel times = Host.Find("GameCounter/GamePlayTimes").GetComponent<UILabel>();
        UILabel coolDown = Host.Find("GameCounter/GameCoolDownTime").GetComponent<UILabel>();
        Host.Send("GameCounter", "SetGamePlayTimes", "{\"availableTimes\":3,\"maxTimes\":5}");
        Host.Send("GameCounter", "SetGameCoolDownTime", "01:20");
        Assert.Equal("3/5", times.text);
        Assert.Equal("01:20", coolDown.text);
        // 3 of 5 fills the bar to 0.6 while the background keeps its normal sprite.
        Assert.Equal(0.6f, Host.Find("GameImgCounter").GetComponent<UIProgressBar>().value, 3);
        Assert.Equal("gameBgCounter", Sprite("GameBgCounterFull"));

        Host.Send("GameCounter", "SetGamePlayTimes", "{\"availableTimes\":5,\"maxTimes\":5}");
        // When available equals max, the cool-down label reads "full" and both sprites switch to
        // their full versions.
        Assert.Equal(new[] { "5/5", "full", "gameBgCounterFull", "gameImgCounterFull" },
            new[] { times.text, coolDown.text, Sprite("GameBgCounterFull"), Sprite("GameImgCounter") });

        Host.Send("GameCounter", "SetGamePlayTimesTextSize", "30");
        // The color is parsed as RRGGBBAA, so 80 gives an alpha of 128/255.
        Host.Send("GameCounter", "SetGameCoolDownTimeTextColor", "FF000080");
        Assert.Equal(30, times.fontSize);
        Assert.Equal(new Color(1, 0, 0, 128 / 255f), coolDown.color);
        Assert.Equal(FontStyle.Bold, times.fontStyle);
    }

    [Fact]
    public void J5_RewardListSetsTheCounts()
    {
        Load("Spin");
        Host.Send("RewardList", "SetRewardList", "2,5,10");
        // The three counts fill the first three slots; the fourth keeps x1.
        Assert.Equal(new[] { "x2", "x5", "x10", "x1" }, Enumerable.Range(1, 4).Select(i => Sprite("RewardList/count_" + i)));
    }

    [Fact]
    public void J6_CloudsDriftLeftAndWrap()
    {
        Load("Spin");
        Host.Send("CloudMove", "changeMoveSpeed", "2.5");
        Transform cloud = At("CloudMove/Cloud_1");
        bool wrapped = false;
        // The loop ends at the first wrap or after 200 frames.
        for (int i = 0; i < 200 && !wrapped; i++)
        {
            float x = cloud.localPosition.x;
            Host.Frame();
            wrapped = cloud.localPosition.x > x;
            // Cloud_1 is 200 wide: it wraps past -514 to 514.
            Assert.Equal(wrapped ? 514 : x - 2.5f, cloud.localPosition.x, 3);
            // A wrap only happens once the cloud has reached −514 or further.
            if (wrapped) Assert.True(x <= -514);
        }
        Assert.True(wrapped);
    }

    [Fact]
    public void J7_SceneChangeKeepsStaticAssetsAndSkipsTheActiveScene()
    {
        GameObject bridge = Host.Find("StaticAssets/AppUnityBridge");
        GameObject panel = Host.Find("DonaldPanel");
        // Loading the scene that is already active reloads nothing: the same panel stays and no
        // onSceneLoaded is sent.
        Load("Donald");
        Assert.Same(panel, Host.Find("DonaldPanel"));
        Assert.DoesNotContain("onSceneLoaded", Android);

        Host.Send("AppUnityBridge", "_ChangeScene", "Spin");
        Host.Wait(0.5f);
        Assert.DoesNotContain("onSceneLoaded", Android);
        Host.Wait(0.1f);
        // onSceneLoaded arrives between 0.5 and 0.6 s, after which the old scene's panel is gone
        // and the wheel exists.
        Assert.Equal(1, Android.Count(a => a == "onSceneLoaded"));
        Assert.Null(GameObject.Find("DonaldPanel"));
        Assert.NotNull(GameObject.Find("GameStart/WheelContainer"));
        // The same bridge object survives the change, together with the sound object under
        // StaticAssets.
        Assert.Same(bridge, Host.Find("StaticAssets/AppUnityBridge"));
        Assert.NotNull(GameObject.Find("StaticAssets/GameSound"));
    }

    [Fact]
    public void J7_BackFromAMiniGameKeepsOneBridgeThatPurchaseAnswersReach()
    {
        Load("Spin");
        Load("Donald");
        // Coming back from a mini-game leaves a single StaticAssets and one init call.
        Assert.Single(UnityEngine.Object.FindObjectsOfType<Util.StaticAssets>());
        Assert.Equal(1, Android.Count(a => a == "init"));
        StartGame();
        // With the host answering purchases as successful, the tapped item shows its active mark,
        // so the surviving bridge still delivers answers.
        PurchaseAnswer = true;
        Host.Tap("Items/Grid/1/Button");
        Assert.True(Host.Find("Items/Grid/1/ActivedMark").activeSelf);
    }

    [Theory]
    [InlineData("Spin", "GameStart", "SpinBeginToRotate", null, typeof(ArgumentNullException))]
    [InlineData("Spin", "GameStart", "SpinBeginToStop", null, typeof(ArgumentNullException))]
    [InlineData("Spin", "GameCounter", "SetGamePlayTimes", null, typeof(ArgumentNullException))]
    [InlineData("Slot", "SlotMachine", "SlotBeginToStop", "1,2", typeof(IndexOutOfRangeException))]
    public void BadHostArgumentsThrow(string scene, string target, string method, string argument, Type error)
    {
        Load(scene);
        // A null argument throws ArgumentNullException, and only two slot symbols where three
        // reels are read throws IndexOutOfRangeException.
        Assert.Throws(error, () => Host.Send(target, method, argument));
    }
}
