/*
 * Shows one upgradable prop in a shop list and upgrades it on tap. SetupElement must run after
 * Info is set: it wires the button, subscribes to money changes and hands Info a callback for lock
 * changes, then fills every label once. Each money change recomputes how many levels one tap buys
 * before the labels and button sprite are redrawn. OnDestroy drops the money subscription.
 */
using System;
using Entity.Game.Base;
using UnityEngine;
using Entity.Game.Prop.item;
using Entity.Game.Prop;

public class BusinessItemUI : BaseShaderItem
{

    [HideInInspector]
    public BaseProp Info;

    public UILabel businessName;
    public UILabel businessCostText;
    public UILabel businessReveueText;
    public UILabel businessLevelText;
    public UILabel businessDeltaRevenue;
    public UILabel businessLevelUp;

    public UISprite icon;
    public UISprite ButtonBackground;

    public GameObject actionButton;

    private const String LEVEL_TEMPLETE = "Lv.{0}";
    private const String Revenue_Templete = "[74f2ff]+{0} Coins/s  [ffffff]permanently";
    private const String Delta_Revenue_Templete = "+{0} Coins/s";
    private const String Level_Up_Templete = "Level Up {0}";

    private const String SPRITE_ENABLE = "tab_item_upgrade_able";
    private const String SPRITE_DISABLE = "tab_item_upgrade_disable";

    /// <summary>
    /// Overridable so a subclass can show another kind of gain in the same layout; this one returns
    /// the per-second revenue text.
    /// </summary>
    protected virtual String GetDeltaRevenueTemplete()
    {
        return Delta_Revenue_Templete;
    }

    protected virtual String GetRevenueTemplete()
    {
        return Revenue_Templete;
    }

    public void SetupElement()
    {
        UIEventListener.Get(actionButton).onClick = Upgrade;
        GameManager.Instance.OnMoneyChanged += RefreshCanBuyStatus;

        Info.LevelLockedAction = RefreshLevelLocked;

        RefreshCanBuyStatus();
        RefreshLevelLocked();
    }

    void OnDestroy()
    {
        GameManager.Instance.OnMoneyChanged -= RefreshCanBuyStatus;
    }

    private void Upgrade(GameObject gameObject)
    {

        // Checked again because the disabled sprite only changes the look; a tap still reaches
        // this handler.
        if (!GameManager.Instance.HasEnoughMoney(Info.CurrentCost()))
        {
            return;
        }
        showLight();
        Info.Upgrade();
    }

    protected virtual void RefreshLevelStatic()
    {
            businessReveueText.text = String.Format(GetRevenueTemplete(), Info.CurrentRevenue());
            businessDeltaRevenue.text = String.Format(GetDeltaRevenueTemplete(), Info.DeltaRevenue());
            businessLevelUp.text = String.Format(Level_Up_Templete, Info.UpgradeInterval);
            businessCostText.text = Info.CurrentCost() + " &";
            businessLevelText.text = String.Format(LEVEL_TEMPLETE, Info.State.level);
    }

    public void RefreshCanBuyStatus()
    {
        // Runs first so the cost, gain and step count read below match the current balance.
        Info.CountSupportSkipLevel();
        ButtonBackground.spriteName = GameManager.Instance.HasEnoughMoney(Info.CurrentCost()) ? SPRITE_ENABLE : SPRITE_DISABLE;

        RefreshLevelStatic();
    }

    private void RefreshLevelLocked()
    {
        businessName.text = Info.Name();
        icon.spriteName = Info.IconSprite();

		// Reports the prop's id and current sprite to the game manager each time the lock callback
		// fires.
		GameManager.Instance.OnResChanged (Info.id, Info.PropSprite ());

        return;
    }



}
