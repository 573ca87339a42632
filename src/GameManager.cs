/*
 * Central controller for the idle miner scene. It holds the single Instance that other components
 * use, connects the data center with the UIManager, and sends money, save and reminder calls to
 * the app bridge. On start it loads saved data, grants the reward for time spent away and then
 * reports the UI as loaded. On each pause it saves and schedules a chest-full reminder, and on
 * resume it counts the offline reward again. Money changes raise OnMoneyChanged, and props and
 * packages from the bridge are routed to prop views and adornment listeners.
 */
using System;
using System.Collections.Generic;
using Module;
using Entity.Prop;
using GameEvent;
using IdleTools;
using Libs.MoneyNumber;
using Util;
using Entity;
using Dialog;
using FloatBtn;
using Entity.Game.Base;
using Entity.Game.Prop;
using Entity.TitleBar;
using UnityEngine;

public class GameManager : MonoBehaviour
{

    /// <summary>
    /// Set in Awake; Process reads it in its own Awake, which relies on this Awake having already
    /// run.
    /// </summary>
    public static GameManager Instance;

    [HideInInspector] public UIManager UiManager;
    [HideInInspector] public MinerGameDataCenter OperatorStatus;
    public delegate void PauseToResume(long offlineTimeInSecond);

    public int GlobalUpgradeInterval = 1;
    /// <summary>
    /// A PauseToResumeEvent listener can set this extra amount; CountOfflineReward adds it to the
    /// reward once and then resets it.
    /// </summary>
    public MoneyNumber deltaIncomeBoostMoney = new MoneyNumber();
    /// <summary>
    /// Invoked only on resume and only for good users, with the whole seconds spent away, before
    /// the offline reward is computed.
    /// </summary>
    public PauseToResume PauseToResumeEvent;

    public event MoneyChange OnMoneyChanged;
    public delegate void MoneyChange();
    /// <summary>
    /// Prop views registered by OnGotProps; OnGotUserPackage searches them in insertion order to
    /// find the view a package belongs to.
    /// </summary>
    List<IMoneyProp> _moneyProps = new List<IMoneyProp>();

    AdornmentToggle _adornmentToggle;

    ChestChangedListener _chestChangedListener;
    HammerChangedListener _hammerChangedListener;
    GlassesChangedListener _glassesChangedListener;

    public event CharacterChange OnCharacterChange;

    public delegate void CharacterChange();

    [HideInInspector]
    public CurrentPanel CurrentPanel;

    /// <summary>
    /// Chooses the offline reward formula and whether SaveData writes game data; DonaldPanel sets
    /// it on the prefab before instantiation.
    /// </summary>
    public bool IsGoodUser;

    [HideInInspector]
    public DonaldConfig DonaldConfig;

    /// <summary>
    /// Parent grid for props placed in the "bottom_list" slot.
    /// </summary>
    public GameObject MoneyPropGrid;

    void Awake()
    {
        Instance = this;
        UiManager = GetComponent<UIManager>();
        OperatorStatus = GetComponent<MinerGameDataCenter>();
        _adornmentToggle = GetComponent<AdornmentToggle>();
        _chestChangedListener = GetComponent<ChestChangedListener>();
        _hammerChangedListener = GetComponent<HammerChangedListener>();
        _glassesChangedListener = GetComponent<GlassesChangedListener>();
        // Subscribed here so that every OnMoneyChanged raise pushes the new total to the bridge
        // and to the money label.
        OnMoneyChanged += UpdateMoney;
    }

    void Start()
    {
        Debug.Log("GameManager Start");
        // Data must be loaded before CountOfflineReward, which reads the production speeds from
        // GameStatus.
        OperatorStatus.LoadData();
        // Passing false means PauseToResumeEvent is not fired, and a user who is not good gets a
        // zero reward at startup.
        CountOfflineReward(false);
        AppUnityBridge.Instance._UILoaded();
    }

    void OnApplicationPause(bool pauseStatus)
    {
        Debug.Log("OnApplicationPause pauseStatus = " + pauseStatus);
        if (pauseStatus)
        {
            // On pause it saves first, then asks the bridge to remind the player after the
            // chest-full interval, then stops the tick sound.
            SaveData();
            AppUnityBridge.Instance._RemindChestFull(OperatorStatus.getChestFullIntervalTime());
            Singleton<SoundManager>.Instance.changeDonaldTick(false);
        }
        else
        {
            // On resume the time away is counted as an offline reward, and the reminder scheduled
            // at pause is dropped.
            CountOfflineReward(true);
            AppUnityBridge.Instance._CancelChestFullReminded();
            // The tick that the pause turned off comes back, unless the idle spin panel keeps it off.
            Singleton<SoundManager>.Instance.changeDonaldTick(CurrentPanel != CurrentPanel.IdleSpin);
        }
    }

    /// <summary>
    /// Turns the time since the last save into box coins. For a good user the reward is
    /// OfflineProductionSpeed × seconds plus the boost correction; for example, 125 s at 2 per
    /// second with no correction gives 250. For any other user it is seconds × production_speed,
    /// and only on resume. The result always goes to AddBoxCoins, even when it is zero.
    /// </summary>
    void CountOfflineReward(bool pauseToResume)
    {
        TimeSpan t = TimeTools.TimeSpentOffline();
        // The cast drops fractional seconds, so 59.9 s counts as 59 and the window below is not
        // shown.
        long pauseToResumeTime = (long)t.TotalSeconds;
        MoneyNumber moneyReward = new MoneyNumber();
        if (IsGoodUser)
        {
            // Before the reward: a boost that ended while away sets its correction here.
            if (pauseToResume)
            {
                if (PauseToResumeEvent != null)
                {
                    PauseToResumeEvent(pauseToResumeTime);
                }
            }
            moneyReward = OperatorStatus.GameStatus.OfflineProductionSpeed * pauseToResumeTime + deltaIncomeBoostMoney;
            // The boost's correction belongs to this count only, not to later resumes.
            deltaIncomeBoostMoney = new MoneyNumber();
            // After a minute or more away, BackVideo2XPanel opens under the object named
            // DonaldPanel with the time as h:mm:ss and the amount. The coins are added below
            // either way.
            if (pauseToResumeTime >= 60)
            {
                GameObject backVideoWindow = Resources.Load<GameObject>("Prefabs/BackVideo2XPanel");
                backVideoWindow = Instantiate(backVideoWindow, GameObject.Find("DonaldPanel").transform, false);
                backVideoWindow.GetComponent<BackVideo2XManager>().OfflineTimeStr = FormatTimeSpan(t);
                backVideoWindow.GetComponent<BackVideo2XManager>().Number = moneyReward;
            }
        }
        else
        {
            if (pauseToResume)
            {
                moneyReward = pauseToResumeTime * OperatorStatus.GameStatus.production_speed;
            }
        }
        
        
        Debug.Log("offline second = " + pauseToResumeTime + " ;offline reward = " + moneyReward);
        OperatorStatus.AddBoxCoins(moneyReward);
    }

    void Update()
    {
        // Escape quits the Unity activity only while CurrentPanel holds the enum's default value;
        // on any other panel the key does nothing here.
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            if (CurrentPanel == default(CurrentPanel))
            {
                AppUnityBridge.Instance._QuitUnityActivity();
            }
        }
    }

    // add item to UI components

    public void LoadBusinessInfoAndSetupUI()
    {
        // Each Load…AndSetup… method passes a list from the data center to UIManager, which builds
        // one row per entry. Each expects the grid to have been cleared by the matching
        // UIManager.SwitchTo… call first.
        List<RevenueInfo> businessInfos = OperatorStatus.BusinessInfos;
        Container container = OperatorStatus.Container;
        this.UiManager.SetupBusinessUIList(businessInfos, container);
    }

    public void LoadCharacterAndSetupUI()
    {
        List<Character> characters = OperatorStatus.Characters;
        this.UiManager.SetupCharacterUIList(characters);
    }

    public void LoadDecorationAndSetupUi()
    {
        List<Decoration> decorations = OperatorStatus.Decorations;
        this.UiManager.SetupDecorationUIList(decorations);
    }

    public void LoadConsumptionsAndSetupUi()
    {
        List<BaseConsumption> consumptionables = OperatorStatus.Consumptions;
        this.UiManager.SetupConsumptionUIList(consumptionables);
    }

    void UpdateMoney()
    {
        // Sends the total to the bridge as text and to UIManager, which updates the title bar and,
        // on coin tabs, the main label.
        AppUnityBridge.Instance._RefreshMoneyNumber(OperatorStatus.GameStatus.CurrentMoney.ToString());
        this.UiManager.UpdateMoneyText(OperatorStatus.GameStatus.CurrentMoney);
    }

    public void LoseMoney(MoneyNumber amount)
    {
        // With too little money, nothing is deducted and no event is raised; the caller cannot
        // tell from this call whether payment happened, so HasEnoughMoney is the check.
        if (OperatorStatus.GameStatus.CurrentMoney < amount)
        {
            return;
        }
        else
        {
            OperatorStatus.GameStatus.CurrentMoney = OperatorStatus.GameStatus.CurrentMoney - amount;
            if (OnMoneyChanged != null)
            {
                OnMoneyChanged();
            }
        }
    }

    public void AddExtraMoney(MoneyNumber amount)
    {
        OperatorStatus.GameStatus.CurrentMoney += amount;
        if (OnMoneyChanged != null)
        {
            OnMoneyChanged();
        }
    }

    public void CollectMoney()
    {
        // The label is updated here and again by UpdateMoney through OnMoneyChanged, which also
        // notifies the bridge.
        this.UiManager.UpdateMoneyText(OperatorStatus.GameStatus.CurrentMoney);
        if (OnMoneyChanged != null)
        {
            OnMoneyChanged();
        }

    }

    public void UnlockCharacter(Character character)
    {
        this.OperatorStatus.UnlockCharacter(character);
    }

    public void SwitchCharacter(Character character)
    {
        OperatorStatus.SwitchCharacter(character);
        // Listeners are told only after the data center has switched the character.
        if (OnCharacterChange != null)
        {
            OnCharacterChange();
        }

    }

    public void ChangeDiamond(int diamond)
    {
        OperatorStatus.ChangeDiamond(diamond);
        // UIManager shows this value on the main label only while the diamond currency is active.
        UiManager.UpdateDiamondText(OperatorStatus.GameStatus.diamondNumber);
    }

    public bool isGoodUser()
    {
        return IsGoodUser;
    }

    public void SwitchToDecoration()
    {
        // UIManager clears the grid and sets the currency before the list is built; otherwise the
        // new rows would be destroyed along with the old ones.
        this.UiManager.SwitchToDecoration();
        this.LoadDecorationAndSetupUi();
        this.UpdateMoney();
    }

    public void SwitchToConsumption()
    {
        this.UiManager.SwitchToConsumption();
        this.LoadConsumptionsAndSetupUi();
        // The currency is now Diamond, so this call writes the label, and the UpdateMoney call
        // below refreshes only the title bar and the bridge.
        this.UiManager.UpdateDiamondText(OperatorStatus.GameStatus.diamondNumber);
        this.UpdateMoney();
    }

    public void SwitchToBusiness()
    {
        this.UiManager.SwitchToBusiness();
        this.LoadBusinessInfoAndSetupUI();
        this.UpdateMoney();
    }

    public void SwitchToCharactor()
    {
        this.UiManager.SwitchToCharactor();
        this.LoadCharacterAndSetupUI();
        this.UpdateMoney();
    }

    public void SaveData()
    {
        // The time is saved for every user; button state and game data are saved only for good
        // users.
        TimeTools.SaveTime();
        if (isGoodUser())
        {
            Debug.Log("Save Game Data");
            foreach (var btn in UiManager.FloatBtns)
            {
                btn.Save();
            }
            OperatorStatus.SaveData();
        }
    }

    string FormatTimeSpan(TimeSpan _timeSpan)
    {
        // Minutes and seconds are padded to two digits and hours are whole TotalHours, so 1 day 2
        // h 5 min 7 s gives 26:05:07.
        var mintues = _timeSpan.Minutes >= 10 ? string.Empty + _timeSpan.Minutes : "0" + _timeSpan.Minutes;
        var seconds = _timeSpan.Seconds >= 10 ? string.Empty + _timeSpan.Seconds : "0" + _timeSpan.Seconds;
        return (int)_timeSpan.TotalHours + ":" + mintues + ":" + seconds;
    }

    public bool HasEnoughMoney(MoneyNumber money)
    {
        return OperatorStatus.GameStatus.CurrentMoney >= money;
    }

    public void OnGotProps(PropsObject propsObject)
    {
        if(propsObject == null || propsObject.PropList == null)
            return;
        // Each place has its own view: "bottom_list" creates a new PropItem row under
        // MoneyPropGrid, while "special_deal" and "video" reuse scene objects found by name.
        // Unknown places are skipped, and every handled prop is added to _moneyProps.
        foreach (var propInfo in propsObject.PropList)
        {
            switch (propInfo.place)
            {
                case "bottom_list":
                    GameObject propObject = NGUITools.AddChild(MoneyPropGrid,  Resources.Load<GameObject>("Prefabs/PropItem"));
                    MoneyUserProp propItem = propObject.GetComponent<MoneyUserProp>();
                    propItem.PropInfo = propInfo;
                    _moneyProps.Add(propItem);
                    break;
                case "special_deal":
                    FloatSpecialBtn floatBtn = GameObject.Find("FloatSpecialContainer").GetComponent<FloatSpecialBtn>();
                    floatBtn.PropInfo = propInfo;
                    _moneyProps.Add(floatBtn);
                    break;
                case "video":
                    FloatVideoBtn floatVideoBtn = GameObject.Find("FloatX2VideoContainer").GetComponent<FloatVideoBtn>();
                    floatVideoBtn.PropInfo = propInfo;
                    _moneyProps.Add(floatVideoBtn);
                    break;
            }
        }

        // Asks the grid to lay out the new rows on its next update.
        MoneyPropGrid.GetComponent<UIGrid>().repositionNow = true;
    }

    public void OnGotUserPackage(GamePackageContainer gamePackageContainer)
    {
        if(gamePackageContainer == null || gamePackageContainer.GamePackages == null)
            return;
        foreach (var gamePackage in gamePackageContainer.GamePackages)
        {
            // The visual effect is applied for every package, whether or not a prop matches it.
            OnMoneyPropApplied(gamePackage);
            // Only the first prop whose product contains the package's property_id is refreshed;
            // the break below ends the search there.
            foreach (var moneyProp in _moneyProps)
            {
                var isMatch = false;
                var contents = moneyProp.GetGameProduct().content;
                foreach (var productContent in contents)
                {
                    if(productContent.property_id.Equals(gamePackage.property_id))
                    {
                        moneyProp.Refresh(gamePackage);
                        isMatch = true;
                        break;
                    }
                }

                if (isMatch)
                    break;
            }
        }
    }

    public void OnResChanged(string id, string spriteName)
    {
        // Ids not listed leave the adornments unchanged.
        switch (id)
        {
            case "Desk":
                _adornmentToggle.onDeskSpriteChanged.Invoke(spriteName);
                break;
            case "Hammer":
                _adornmentToggle.onHammerSpriteChanged.Invoke(spriteName);
                break;
            case "Material":
                _adornmentToggle.onMinerSpriteChanged.Invoke(spriteName);
                break;
            case "Background":
                _adornmentToggle.onBackgroundSpriteChanged.Invoke(spriteName);
                break;
            case "Box":
                _adornmentToggle.onChestSpriteChanged.Invoke(spriteName);
                break;
            case "Hand":
                _adornmentToggle.onHandChanged.Invoke(spriteName);
                break;
        }
    }

    public void onShowCharactorShader(string id)
    {
        switch (id)
        {
            case "Hammer":
                _adornmentToggle.showHammerShader.Invoke();
                break;
            case "Material":
                _adornmentToggle.showMinerShader.Invoke();
                break;
            case "Box":
                _adornmentToggle.showChestShader.Invoke();
                break;
            case "Desk":
                _adornmentToggle.showDeskShader.Invoke();
                break;
            case "Pet":
                _adornmentToggle.showPetShader.Invoke();
                break;
        }
    }

    public void OnMoneyPropApplied(GamePackage gamePackage)
    {
        switch (gamePackage.property_id)
        {
            case "game_miner_store_level_up":
                _chestChangedListener.onChestChanged.Invoke("Makemore_Img_Chest2", "Makemore_Img_Chest2_Cover");
                break;
            case "game_miner_golden_tool":
                _hammerChangedListener.onHammerChanged.Invoke("Makemore_Img_Gold axe ");
                break;
            case "game_miner_glasses":
                // Glasses are shown while remain_time is above zero and hidden when it is zero or
                // less.
                _glassesChangedListener.onGlassesChanged.Invoke(gamePackage.remain_time > 0);
                break;
        }
    }

    public void onShowHumanShader()
    {
        _adornmentToggle.showHumanShader.Invoke();
    }

    public void OnAdronmentApplied(string type, string param)
    {
        _adornmentToggle.onCharacterDecorationChanged.Invoke(type, param);
        // The human shader is shown after every decoration change.
        onShowHumanShader();
    }

    public void OnPetApplied(bool applied)
    {
        _adornmentToggle.onCatApplied.Invoke(applied);
    }

    public bool HasEnoughDiamond(int diamond)
    {
        return OperatorStatus.GameStatus.diamondNumber >= diamond;
    }

    public TimerTask CreateTimerTask()
    {
        // Adds a new TimerTask component to this object on each call.
        return gameObject.AddComponent<TimerTask>();
    }

    void OnDestroy()
    {
        // Repeats the save and reminder done on pause, so leaving the scene without pausing still
        // stores the data.
        SaveData();
        AppUnityBridge.Instance._RemindChestFull(OperatorStatus.getChestFullIntervalTime());
    }

}
