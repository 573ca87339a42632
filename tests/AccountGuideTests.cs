/*
 * Drives the running game through Host messages and taps, then checks the account login panels,
 * the step-by-step guide for the good and money user modes, and several public calls that the game
 * itself never calls. Each test starts a game in a user mode through the shared base class, sends
 * messages the way the native side would, and reads back labels, sprites, sound names and the
 * Android call log. Picture and LoginSuccess together build a login message that points at a local
 * image. In the guide tests, TapStep and WaitNextStep are chained, so each step is checked, tapped
 * and waited out before the next one is checked.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Entity;
using Entity.Guide;
using Module;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>J22 (account), J23 (guide) and J26 (the public calls that nothing in the code calls).</summary>
public class AccountGuideTests : WorldTest
{
    /// <summary>A 3x2 PNG written to the data folder, as a file:// URL.</summary>
    string Picture()
    {
        string file = Path.Combine(DataFolder, "pic.png");
        File.WriteAllBytes(file, Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAMAAAACCAIAAAASFvFNAAAAEElEQVR4nGP4z8AAQQxwFgBB0gX7h/C5SAAAAABJRU5ErkJggg=="));
        return new Uri(file).AbsoluteUri;
    }

    /// <summary>
    /// The JSON is built by plain concatenation, so name and userPic must hold no quote or
    /// backslash.
    /// </summary>
    static void LoginSuccess(string name, string userPic)
    {
        Host.Send("Account", "ShowLoginSuccess", "{\"email\":\"a@b.c\",\"userPic\":\"" + userPic + "\",\"name\":\"" + name + "\"}");
        // After sending, 0.2 s passes so that the success panel and its texture exist before the
        // caller inspects them.
        Host.Wait(0.2f);
    }

    [Fact]
    public void J22_AccountButtonAndLoginMessagesOpenTheirPanels()
    {
        StartGame("GOOD");
        Host.Tap("Account");
        // Tapping the account button must log checkFBLogin to the Android side before any login
        // message is sent.
        Assert.Contains("checkFBLogin", Android);

        LoginSuccess("Ann", Picture());
        Assert.Equal("Ann", Text("DonaldPanel/AccountLoginSuccessPanel(Clone)/FBName"));
        Texture icon = Host.Find("AccountLoginSuccessPanel(Clone)/FBIcon").GetComponent<UITexture>().mainTexture;
        // A 3 by 2 texture shows that the panel really loaded the picture from the file URL.
        Assert.Equal((3, 2), (icon.width, icon.height));
        Host.Tap("AccountLoginSuccessPanel(Clone)/CloseBtn");

        // A null payload is enough for both the error message and the not-logged-in message.
        Host.Send("Account", "ShowLoginError", null);
        Host.Tap("DonaldPanel/AccountLoginErrorPanel(Clone)/CloseBtn");
        // One frame passes so that the destroyed error panel no longer turns up in
        // GameObject.Find.
        Host.Frame();
        Assert.Null(GameObject.Find("AccountLoginErrorPanel(Clone)"));

        Host.Send("Account", "showNotLogin", null);
        Host.Frame();
        Assert.Equal("Reward: 50 `", Text("DonaldPanel/AccountNotLoginPanel(Clone)/Reward"));
        Host.Tap("AccountNotLoginPanel(Clone)/LoginBtn");
        // The login button's call must be the last Android call recorded.
        Assert.Equal("fBLogin", Android.Last());
    }

    [Fact]
    public void ShowLoginSuccessAddsANewPanelAtEachCall()
    {
        StartGame("MONEY");
        string picture = Picture();
        LoginSuccess("Ann", picture);
        LoginSuccess("Bob", picture);

        // Children are enumerated in sibling order, so getting both names back in call order shows
        // that the second call adds a panel rather than reusing the first one.
        var names = Host.Find("DonaldPanel").transform.Cast<Transform>()
            .Where(t => t.name == "AccountLoginSuccessPanel(Clone)")
            .Select(t => t.Find("FBName").GetComponent<UILabel>().text);
        Assert.Equal(new[] { "Ann", "Bob" }, names);
    }

    /// <summary>
    /// One guide step: the target's copy lifted under the guide above the shown mask, the target
    /// itself hidden, the step's person; then a tap on the copy. Returns the target.
    /// </summary>
    static GameObject TapStep(string target, string person)
    {
        // The real target is looked up under the first child of the main panel, where it stays but
        // is inactive while its copy is shown above the mask.
        GameObject original = Host.Find("DonaldPanel").transform.GetChild(0).Find(target).gameObject;
        Assert.NotNull(GameObject.Find("PanelGuide/Mask"));
        Assert.False(original.activeSelf);
        Assert.Equal(person, Host.Find("PanelGuide/GuideHand(Clone)").GetComponent<UISprite>().spriteName);
        // The copy is named after the last path segment plus (Clone). For example,
        // Items/Grid/ConsumptionItem(Clone)/Button is tapped as PanelGuide/Button(Clone).
        Host.Tap("PanelGuide/" + target.Split('/').Last() + "(Clone)");
        return original;
    }

    /// <summary>The next step comes 3 s after a tap, not before.</summary>
    static void WaitNextStep()
    {
        // At 2.8 s into the 3 s gap, the mask and the guide hand must already be gone. The further
        // 0.3 s then passes the 3 s mark, so the next step is on screen when the caller continues.
        Host.Wait(2.8f);
        Assert.Null(GameObject.Find("PanelGuide/Mask"));
        Assert.Null(GameObject.Find("PanelGuide/GuideHand(Clone)"));
        Host.Wait(0.3f);
    }

    [Fact]
    public void J23_GoodUserGuideLiftsEachTargetAndDoesItsAction()
    {
        StartGame("GOOD");
        // Putting 50 coins in the chest gives the later collect step something to pay out.
        Host.Send("AppUnityBridge", "_AddExtraBoxCoins", "50");
        // The word 0 starts the good-user sequence of five steps.
        Host.Send("PanelGuide", "_ShowGuide", "0");

        // After the tap, the real make-more button is active again, and its click sound has
        // played.
        Assert.True(TapStep("Make More Button", "donald").activeSelf);
        Assert.Contains("make_more_click", Sounds);
        WaitNextStep();
        TapStep("Items/Grid/ConsumptionItem(Clone)/Button", "kim");
        // Tapping the consumption item's button buys it: the coin value drops to 500 and the
        // item's active mark appears.
        Assert.Equal("500", Text("TitleBar/CoinValue"));
        Assert.NotNull(GameObject.Find("ConsumptionItem(Clone)/ActivedMark"));
        WaitNextStep();
        Assert.NotNull(GameObject.Find("PanelGuide/Chest Group(Clone)"));
        TapStep("Collect Button", "che_guevara");
        // Collecting pays at least the 50 coins that were put in the chest. The >= comparison
        // leaves room for coins earned while the test waits.
        Assert.True(int.Parse(Text("TitleBar/CoinValue")) >= 550);
        WaitNextStep();
        Assert.True(TapStep("Tabs/tab2", "obama").activeSelf);
        Assert.Equal("tab_2_active", Host.Find("Tabs/tab2").GetComponent<UISprite>().spriteName);
        // The step after the fourth comes at once: the next frame after the release.
        Host.Frame();
        TapStep("Items/Grid/BussinessItem(Clone)/Button", "hillary");
        // The business item's tap raises the second grid child to level 1.
        Assert.Equal("Lv.1", Host.Find("Items/Grid").transform.GetChild(1).Find("Level").GetComponent<UILabel>().text);

        // Once the last step is done, the whole guide object has been removed.
        Assert.Null(GameObject.Find("PanelGuide"));
    }

    [Theory]
    [InlineData("1", "Make More Button,Collect Button")]
    [InlineData("2", "Collect Button")]
    [InlineData("3", "")]
    public void J23_MoneyUserGuidesAndAnyOtherWordHidesTheGuide(string word, string targets)
    {
        StartGame("MONEY");
        Host.Send("PanelGuide", "_ShowGuide", word);
        // RemoveEmptyEntries turns the empty target list of the word 3 row into no steps at all,
        // so that row only checks that the guide is hidden.
        foreach (string target in targets.Split(',', StringSplitOptions.RemoveEmptyEntries))
        {
            if (target == "Collect Button")
            {
                // In the money user's collect step, a chest copy is shown before its button is
                // tapped.
                Assert.NotNull(GameObject.Find("PanelGuide/env_chest(Clone)"));
                Assert.True(TapStep(target, "che_guevara").activeSelf);
                // The collect call is recognised by a substring of one of its logged arguments.
                Assert.Contains(AndroidArgs, a => a.Contains("collec"));
            }
            else
            {
                Assert.True(TapStep(target, "donald").activeSelf);
                Assert.Contains("make_more_click", Sounds);
                // Only the make-more step waits out the 3 s gap, because collect is the last step
                // in every row.
                WaitNextStep();
            }
        }
        Assert.Null(GameObject.Find("PanelGuide"));
    }

    [Fact]
    public void GuideStepListsIndexWithinTheStepData()
    {
        // Reads the non-public static guideStepJson field through reflection and parses it with
        // JsonUtility to get the number of steps.
        string json = (string)typeof(PanelGuide).GetField("guideStepJson", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        int count = JsonUtility.FromJson<GuideStepList>(json).guideSteps.Count;
        // Every index in the three step lists must fall in 0 to count minus 1. For example, with 5
        // steps the index 5 fails.
        Assert.All(PanelGuide.goodeUserStep.Concat(PanelGuide.moneyUserStep).Concat(PanelGuide.moneyUserCollectStep),
            i => Assert.InRange(i, 0, count - 1));
    }

    [Fact]
    public void J26_SoundCallsPlayTheirClips()
    {
        // One frame passes before SoundManager.Instance is used.
        Host.Frame();
        SoundManager.Instance.playAppStart();
        SoundManager.Instance.playCoinIntoBox();
        SoundManager.Instance.playTrumpReallyRich();
        // Calling init between the play calls adds nothing to the recorded clips, so exactly five
        // names are expected in call order.
        SoundManager.Instance.init();
        SoundManager.Instance.playBtnDown();
        SoundManager.Instance.playSlotStop3();
        Assert.Equal(new[] { "AppStart", "coin_into_box", "TrumpReallyRich", "spin_button_down", "slots_stop3" }, Sounds);
    }

    [Fact]
    public void J26_LoadSceneSyncLoadsOnlyAnotherScene()
    {
        StartGame("GOOD");
        // Asking for the scene that is already active leaves the good-user sub object in place.
        GameSceneManager.LoadSceneSync("Donald");
        Host.Frame();
        Assert.NotNull(GameObject.Find("Sub Good User(Clone)"));

        // A different scene name switches the active scene and removes the main panel.
        GameSceneManager.LoadSceneSync("Spin");
        Host.Frame();
        Assert.Equal("Spin", SceneManager.GetActiveScene().name);
        Assert.NotNull(GameObject.Find("GameStart"));
        Assert.Null(GameObject.Find("DonaldPanel"));
    }

    [Fact]
    public void J26_LoadJsonFromFileReadsItsDataFile()
    {
        // The two values come from the data file. A missing file returns null rather than
        // throwing.
        DonaldConfig config = Util.LoadJson.LoadJsonFromFile<DonaldConfig>("DonaldConfig.json");
        Assert.Equal((5, 48), (config.collect_video_interval, config.video_accelerate_time_limit));
        Assert.Null(Util.LoadJson.LoadJsonFromFile<DonaldConfig>("Missing.json"));
    }

    [Fact]
    public void J26_GoodUserViewCallsActOnTheirObjects()
    {
        StartGame("GOOD");
        Host.Send("AppUnityBridge", "_AddExtraBoxCoins", "50");
        Host.Find("StatusDesc").GetComponent<StatusDesc>().GoodUserRefreshStatus("7", "8", "9");
        // The status label wraps the three values in colour tags.
        Assert.Equal("[686258]Speed: [-][2871B3]7 Coins/s \n [-][686258]Chest: 8/9 ", Text("StatusDesc"));

        // These three messages are sent to their objects by name, and the 2 s wait gives all of
        // them time to take effect.
        Host.Send("Sub Good User(Clone)", "EmptyBoxCoins", null);
        Host.Send("Achievement", "showAchievent", null);
        Host.Send("Button Shine", "OnDroppedDown", null);
        Host.Wait(2);
        // After the chest is emptied, the status shows the plain form with the chest at 0 of 200.
        // The 7, 8 and 9 set earlier are not kept.
        Assert.Equal("Speed: 2 Coins/s\nChest: 0/200", Text("StatusDesc"));
        // The achievement background ends at x = 500, compared to 2 decimal places.
        Assert.Equal(500, Host.Find("Achievement/Bg").transform.position.x, 2);
        Assert.Null(GameObject.Find("Button Shine"));
    }

    [Fact]
    public void J26_PanelCallsShowTheirPanels()
    {
        // A time away of 3700 s is set before the start, and the lines below expect the offline
        // panel to exist after it.
        SetTimeAway(3700);
        StartGame("GOOD");
        Host.Find("BackVideo2XPanel(Clone)").GetComponent<OfflineWindowController>().ShowOfflineInfo(new TimeSpan(1, 2, 3, 4), "1.5k");
        // TimeSpan(1, 2, 3, 4) is 1 day, 2 h, 3 min and 4 s, and the day is folded into the hours:
        // 26h 3m 4s.
        Assert.Equal("26h 3m 4s", Text("BackVideo2XPanel(Clone)/OfflineTime"));
        Assert.Equal("1.5k", Text("BackVideo2XPanel(Clone)/OfflineReward"));

        Host.Tap("FloatSpinContainer/Button");
        GameObject spin = Host.Find("DonaldPanel/IdleSpinPanel(Clone)");
        // Deactivating the panel first shows that showSpin itself activates it again.
        spin.SetActive(false);
        spin.GetComponent<IdleSpinManager>().showSpin();
        Assert.True(spin.activeSelf);
    }
}
