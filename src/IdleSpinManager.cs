/*
 * Runs the idle-spin panel, a six-slot wheel that pays a multiple of one hour of coin income.
 * Start takes over the title bar, builds the reward strings, wires the child callbacks, then
 * slides in the free (normal) or paid (gold) wheel depending on FloatSpinBtn.isFree. A press picks
 * a random slot and turns the wheel. When it stops, the reward label types out, the coins fly, and
 * each landed coin adds a twentieth of the reward. After the coins the container slides out and
 * the gold wheel slides back in. The back button or Escape restores the title bar and destroys the
 * panel.
 */
using Entity;
using Entity.Prop;
using Entity.TitleBar;
using Libs.MoneyNumber;
using Module;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Util;

public class IdleSpinManager : UnityEngine.MonoBehaviour
{
    public GameObject flyCoinPanel;

    /// <summary>
    /// Selects both the reward list and the 1× or 10× multiplier used when paying out.
    /// </summary>
    private IdleSpin.IdleSpinType _idleSpinType = IdleSpin.IdleSpinType.normal;

    /// <summary>
    /// Pushed into the gold texture's shader on every render by the delegate in addFlashToggle.
    /// </summary>
    private int AdjustAngle = 75;

    private GameObject SpinBetter;

    private GameObject SpinPin;

    private GameObject StartBtn;

    private GameObject CoolDownTime;

    private GameObject Spin;

    private GameObject GoldSpin;

    private GameObject RewardLabel;

    private IdleSpinContainer SpinContainer;

    private WheelContainer WheelContainer;

    /// <summary>
    /// Slot index 0–5 picked on press; the payout multiplier is this index plus one.
    /// </summary>
    private int _SpinStopPosition;

    private IdleSpinRewardList _spinRewardList;

    /// <summary>
    /// One hour of coin income, the base that every slot reward is multiplied from.
    /// </summary>
    private MoneyNumber _normalReward;

    private string _normalRewardList;

    private string _goldRewardList;

    private TitleBar _titleBar;

    private Vector3 _titleBarPosition;

    [HideInInspector]
    public FloatSpinBtn FloatSpinBtn;

    private double currentCoins;

    /// <summary>
    /// Read by the onRender delegates at draw time, so showFlash and hideFlash take effect on the
    /// next render.
    /// </summary>
    private bool isShowNormalFlash = false;
    private bool isShowGoldFlash = false;

    private bool isNormalType = true;

    /// <summary>
    /// GetGameObjects must come before showSpinByType, which uses the objects it finds, and
    /// InitRewardData must come before both, since ShowGoldSpin reads the gold list.
    /// </summary>
    private void Start()
    {
        Singleton<SoundManager>.Instance.changeDonaldTick(false);
        this.UpdateTitleBar();
        this.InitRewardData();
        this.GetGameObjects();
        this.showSpinByType();
    }

    private void UpdateTitleBar()
    {
        GameManager.Instance.CurrentPanel = Entity.TitleBar.CurrentPanel.IdleSpin;
        this._titleBar = GameManager.Instance.UiManager.TitleBar;
        // Saved so that closing the panel can put the title bar back after a spin has moved it.
        this._titleBarPosition = this._titleBar.transform.localPosition;
        this._titleBar.changeTitleBarLeft(false);
        this._titleBar.OnTitleBarLeftClick = new TitleBar.onTitleBarLeftClick(this.OnTitleBarLeftClick);
    }

    /// <summary>
    /// Clears the cooldown callback so the float button stops writing to this panel's label after
    /// it is destroyed, and puts the title bar back where it stood when the panel opened (a spin
    /// moves it up).
    /// </summary>
    private void OnTitleBarLeftClick()
    {
        this._titleBar.GetComponent<TweenPosition>().enabled = false;
        this._titleBar.transform.localPosition = this._titleBarPosition;
        this.FloatSpinBtn.FloatCoolDownCount = null;
        this._titleBar.OnTitleBarLeftClick = null;
        this._titleBar.changeTitleBarLeft(true);
        GameManager.Instance.CurrentPanel = Entity.TitleBar.CurrentPanel.Donald;
        UnityEngine.Object.Destroy(base.gameObject);
    }

    private void showSpinByType()
    {
        // FloatSpinBtn has to be assigned before Start runs, because it is read here and in
        // GetGameObjects.
        if (this.FloatSpinBtn.isFree)
        {
            this._idleSpinType = IdleSpin.IdleSpinType.normal;
            this.ShowNormalSpin();
        }
        else
        {
            this._idleSpinType = IdleSpin.IdleSpinType.gold;
            this.ShowGoldSpin();
        }
    }

    private void GetGameObjects()
    {
        // Each lookup below uses the dictionary indexer, so a missing child name throws
        // KeyNotFoundException.
        Dictionary<string, GameObject> dictionary = UiUtils.CollectAllGameObjects(base.gameObject);
        this.SpinContainer = dictionary["SpinContainer"].GetComponent<IdleSpinContainer>();
        this.SpinBetter = dictionary["SpinBetter"];
        this.SpinPin = dictionary["SpinPin"];
        this.WheelContainer = dictionary["WheelContainer"].GetComponent<WheelContainer>();
        this.StartBtn = dictionary["StartBtn"];
        this.CoolDownTime = dictionary["CoolDownTime"];
        this.Spin = dictionary["Spin"];
        this.GoldSpin = dictionary["GoldSpin"];
        this._spinRewardList = dictionary["SpinRewardList"].GetComponent<IdleSpinRewardList>();
        this.RewardLabel = dictionary["RewardLabel"];
        // The typewriter finishing is what starts the coin flight, through RewardLabelShowEnd.
        this.RewardLabel.GetComponent<TypewriterEffect>().onFinished.Add(new EventDelegate(new EventDelegate.Callback(this.RewardLabelShowEnd)));
        this.StartBtn.GetComponent<UIEventListener>().onPress = new UIEventListener.BoolDelegate(this.OnStartBtnPress);
        this.WheelContainer.onIdleSpinEnd = new WheelContainer.VoidDelegate(this.OnIdleSpinEnd);
        this._spinRewardList.onRewardListLoad = new IdleSpinRewardList.VoidDelegate(this.OnRewardListLoad);
        this.SpinContainer.onContainerMoveEnd = new IdleSpinContainer.VoidDelegate(this.onContainerMoveEnd);
        this.FloatSpinBtn.FloatCoolDownCount = new FloatBtn.BaseFloatBtn.StringDeleGate(this.FloatSpinCoolDownCount);
        this.addFlashToggle();
    }

    private void FloatSpinCoolDownCount(string time)
    {
        // The label is active only on the gold view, so ticks that arrive while the normal wheel
        // shows are dropped.
        if (this.CoolDownTime.activeSelf)
        {
            this.CoolDownTime.GetComponent<UILabel>().text = "Free spin in " + time;
        }
    }

    private void InitRewardData()
    {
        // For example, a coin speed of 5 per second gives 18000 coins.
        this._normalReward = MinerGameDataCenter.Instance.GetCoinSpeed() * new MoneyNumber(3600.0);
        this._normalRewardList = null;
        // Builds six comma-terminated entries. With an hourly reward of 18000, this gives
        // "18k,36k,54k,72k,90k,108k,".
        for (int i = 1; i <= 6; i++)
        {
            this._normalRewardList = this._normalRewardList + (this._normalReward * new MoneyNumber((double)i)).ToStringRound0() + ",";
        }
        Debug.Log(this._normalRewardList);
        this._goldRewardList = null;
        for (int j = 1; j <= 6; j++)
        {
            // Ten times each slot. With 18000 this gives 180k … 900k, and 1080000 becomes "1M"
            // because ToStringRound0 rounds the 1.08 mantissa.
            this._goldRewardList = this._goldRewardList + (this._normalReward * new MoneyNumber((double)(j * 10))).ToStringRound0() + ",";
        }
        Debug.Log(this._goldRewardList);
    }

    private void OnRewardListLoad()
    {
        this._spinRewardList.changeSpinType(this._idleSpinType);
        this._spinRewardList.changeSpinRewardList((this._idleSpinType == IdleSpin.IdleSpinType.normal) ? this._normalRewardList : this._goldRewardList);
    }

    private void OnIdleSpinEnd()
    {
        this._titleBar.showTitleBar();
        // Payout is hourly × (slot + 1) × 1 for normal or × 10 for gold. For example, slot 2 on
        // gold with 18000 gives 540000, which ToStringConvert shows as "540,000".
        MoneyNumber moneyNumber = this._normalReward * new MoneyNumber((double)((this._SpinStopPosition + 1) * ((this._idleSpinType != IdleSpin.IdleSpinType.gold) ? 1 : 10)));
        this.RewardLabel.SetActive(true);
        this.RewardLabel.GetComponent<UILabel>().text = moneyNumber.ToStringConvert();
        // Only the free spin turns isFree off and restarts the float button's count with 43200.
        if (this._idleSpinType == IdleSpin.IdleSpinType.normal)
        {
            this.FloatSpinBtn.isFree = false;
            this.FloatSpinBtn.refreshCount(43200L);
        }
    }

    private void RewardLabelShowEnd()
    {
        // Waits one second after the text finishes before the coins appear.
        this.StartCoroutine(this.DelayAction(1f, delegate
        {
            GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(this.flyCoinPanel, base.transform.parent, false);
            FlySpinCoins component = gameObject.GetComponent<FlySpinCoins>();
            Vector3 localPosition = this._titleBar.CoinIcon.transform.localPosition;
            component.createFlyCoins(0f, 50f, localPosition.x, localPosition.y);
            // The delegates are set after createFlyCoins, which is in time because coins only call
            // them on arrival.
            component.onCoinFlyEnd = new FlySpinCoins.VoidDelegate(this.FlyCoinsEnd);
            component.onCoinFlyTick = new FlySpinCoins.VoidDelegate(this.OnCoinFlyTick);
        }));
    }

    private void OnCoinFlyTick()
    {
        MoneyNumber moneyNumber = this._normalReward * (double)(this._SpinStopPosition + 1) * (double)((this._idleSpinType != IdleSpin.IdleSpinType.gold) ? 1 : 10);
        // Dividing by 20, the coin count in FlySpinCoins, means the 20 ticks add the whole payout;
        // 540000 gives 27000 per coin.
        this.currentCoins = moneyNumber.realNumber / 20.0;
        GameManager.Instance.AddExtraMoney(new MoneyNumber(this.currentCoins));
    }

    /// <summary>
    /// A gold spin first goes through the purchase flow, sent only while the wheel can turn, and the
    /// wheel starts only if that purchase succeeds.
    /// </summary>
    private void OnStartBtnPress(GameObject go, bool state)
    {
        // state is true on press-down and false on release, so only press-down can start anything.
        if (state && !this.FloatSpinBtn.isFree && !this.WheelContainer._isRunning)
        {
            PurchaseInfo info = new PurchaseInfo
            {
                sku = string.Empty,
                purchaseMethod = "cash",
                checkOnly = true,
                IapInfo = new IapInfo
                {
                    productId = "ralvetix.games.a.donaldscoins.spin_0.99",
                    price = 0.99f
                }
            };
            AppUnityBridge.Instance._Purchase(info, delegate (bool status)
            {
                if (status)
                {
                    AppUnityBridge.Instance._TrackPurchaseItem(0.99, "spin", 1, 0, 1);
                    this.hideFlash();
                    // _isRunning is checked again because the purchase answer comes back later,
                    // when the wheel may already be turning.
                    if (state && !this.WheelContainer._isRunning)
                    {
                        this._titleBar.hideTitleBar();
                        this._SpinStopPosition = UnityEngine.Random.Range(0, 6);
                        // Targets an absolute angle of five full backward turns (−1800) plus 60°
                        // per slot. For example, slot 2 gives −1920 over 7 seconds.
                        this.WheelContainer.WheelBeginToRotate(-this._SpinStopPosition * 60 - 1800, 7);
                    }
                }
            });
        }
        else if (this.FloatSpinBtn.isFree)
        {
            this.hideFlash();
        if (state && !this.WheelContainer._isRunning)
        {
            this._titleBar.hideTitleBar();
            this._SpinStopPosition = UnityEngine.Random.Range(0, 6);
            this.WheelContainer.WheelBeginToRotate(-this._SpinStopPosition * 60 - 1800, 7);
            }
        }
    }

    private void ShowNormalSpin()
    {
        this.SpinContainer.gameObject.SetActive(true);
        this.SpinBetter.SetActive(false);
        this.SpinPin.GetComponent<UISprite>().spriteName = "spin_center";
        this.StartBtn.GetComponent<UISprite>().spriteName = "spin_btn_nor";
        this.StartBtn.GetComponent<UIButton>().pressedSprite = "spin_btn_pre";
        this.StartBtn.GetComponent<UIButton>().normalSprite = "spin_btn_nor"; 
        this.Spin.SetActive(true);
        this.GoldSpin.SetActive(false);
        this.CoolDownTime.SetActive(false);
        // The end of this slide is reported to onContainerMoveEnd as normal and shown, which turns
        // the flash on.
        this.SpinContainer.ShowTweenPosition(true, IdleSpin.IdleSpinType.normal);
    }

    private void onContainerMoveEnd(IdleSpin.IdleSpinType spintype, bool isShow)
    {
        UnityEngine.Debug.Log("onContainerMoveEnd--"+spintype+"--"+isShow);
        // A normal wheel sliding out chains into the gold wheel sliding in. WheelContainer does
        // not clear _isRunning itself, so the gold wheel arriving is where the wheel is unlocked
        // for another spin.
        if (isShow && spintype == IdleSpin.IdleSpinType.normal)
        {
            this.showFlash();
            
        }
        else if (!isShow && spintype == IdleSpin.IdleSpinType.normal)
        {
            this.ShowGoldSpin();
        }
        else if (isShow && spintype == IdleSpin.IdleSpinType.gold)
        {
            WheelContainer._isRunning = false;
            this.showFlash();
            this._idleSpinType = spintype;
        }
    }

    private void ShowGoldSpin()
    {
        this.SpinContainer.gameObject.SetActive(true);
        this.SpinBetter.SetActive(true);
        this.SpinPin.GetComponent<UISprite>().spriteName = "gold_spin_center";
        this.StartBtn.GetComponent<UISprite>().spriteName = "goldspin_btn_nor ";
        this.StartBtn.GetComponent<UIButton>().pressedSprite = "goldspin_btn_pre";
        this.StartBtn.GetComponent<UIButton>().normalSprite = "goldspin_btn_nor ";
        this.Spin.SetActive(false);
        this.GoldSpin.SetActive(true);
        // Making the label visible lets FloatSpinCoolDownCount start writing the countdown into
        // it.
        this.CoolDownTime.SetActive(true);
        // The gold labels are set directly because OnRewardListLoad runs only once, when the
        // reward list is first built.
        this._spinRewardList.changeSpinType(IdleSpin.IdleSpinType.gold);
        this._spinRewardList.changeSpinRewardList(this._goldRewardList);
        this.SpinContainer.ShowTweenPosition(true, IdleSpin.IdleSpinType.gold);
        // Points the gold shader's angle at the slot the wheel last stopped on: slot 0's 75 degrees
        // plus 60 a slot, since the wheel's stop angle is absolute, not added to the last one.
        AdjustAngle = 75 + this._SpinStopPosition * 60;
    }

    private IEnumerator DelayAction(float dTime, Action callback)
    {
        yield return new WaitForSeconds(dTime);
        callback();
        yield break;
    }

    public void showSpin()
    {
        base.gameObject.SetActive(true);
    }

    private void FlyCoinsEnd()
    {
        this.RewardLabel.SetActive(false);
        // Passes normal and hidden whatever the last spin was, so onContainerMoveEnd always
        // follows it with ShowGoldSpin.
        this.SpinContainer.ShowTweenPosition(false, IdleSpin.IdleSpinType.normal);
    }

    /// <summary>
    /// The Escape key closes the panel as the back button does.
    /// </summary>
    private void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            this.OnTitleBarLeftClick();
        }
    }

    private void addFlashToggle()
    {
        // Each texture sets its shader's _FlashToggle from the flags as it renders; only the gold
        // one also gets _Angle.
        this.Spin.GetComponent<UITexture>().onRender = delegate (Material mat)
        {
            if (isShowNormalFlash)
                mat.SetInt("_FlashToggle", 1);
            else
                mat.SetInt("_FlashToggle", 0);
        };
        this.GoldSpin.GetComponent<UITexture>().onRender = delegate (Material goldmat)
        {
            if(isShowGoldFlash)
                goldmat.SetInt("_FlashToggle", 1);
            else
                goldmat.SetInt("_FlashToggle", 0);
            goldmat.SetInt("_Angle", this.AdjustAngle);
        };
    }

    private void showFlash()
    {
        this.isShowNormalFlash = true;
        this.isShowGoldFlash = true;
    }

    private void hideFlash()
    {
        this.isShowNormalFlash = false;
        this.isShowGoldFlash = false;
    }

    void OnDestroy()
    {
        // Turns back on the tick that Start switched off.
        Singleton<SoundManager>.Instance.changeDonaldTick(true);
    }
}
