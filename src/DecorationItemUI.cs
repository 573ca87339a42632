using Entity.Game;
using UnityEngine;
using System;
using Libs.MoneyNumber;

/// <summary>
/// 装饰品实体
/// </summary>
public class DecorationItemUI : Entity.Game.Prop.item.BaseShaderItem
{

	[HideInInspector]
	public Decoration Info;

	/// <summary>
	/// 装饰品名字
	/// </summary>
	public UILabel businessName;

	/// <summary>
	/// 装饰品所需要花费的现金
	/// </summary>
	public UILabel businessCostText;

	/// <summary>
	/// 收入文本
	/// </summary>
	public UILabel businessReveueText;

	/// <summary>
	/// 收入等级
	/// </summary>
	public UILabel businessLevelText;

	/// <summary>
	/// 装饰品提供的收入增量
	/// </summary>
	public UILabel businessDeltaRevenue;

	/// <summary>
	/// 装饰品图案
	/// </summary>
	public UISprite icon;

	/// <summary>
	/// 装饰品背景（用来表示可否升级）
	/// </summary>
	public UISprite ButtonBackground;

	/// <summary>
	/// 升级按钮
	/// </summary>
	public GameObject actionButton;

	/// <summary>
	/// 购买按钮
	/// </summary>
	public GameObject BuyButton;

	/// <summary>
	/// 购买花费
	/// </summary>
	public UILabel buyCostLabel;

	const string LEVEL_TEMPLETE = "Lv.{0}";
	const string Revenue_Idle_Templete = "[74f2ff]+{0}% Idle Speed  [ffffff]permanently";
    const string Delta_Revenue_Templete = "+{0}% Revenue";
	const string Revenue_Tap_Templete = "[74f2ff]+{0}% Tap Speed  [ffffff]permanently";
	const string Cost_Templete = "[74f2ff]Upgrade Cost {0}% [ffffff]lower";

	const string SPRITE_ENABLE = "tab_item_upgrade_able";
	const string SPRITE_DISABLE = "tab_item_upgrade_disable";

	string templete;

	#region 公共方法

	/// <summary>
	/// 构建元素数据
	/// </summary>
	public void SetupElement()
	{
		// Only these three ids set a template; any other id leaves templete null and the
		// String.Format calls below would then throw.
		switch (Info.id) {
		case "Glasses":
			templete = Revenue_Tap_Templete;
			break;
		case "Hat":
			templete = Cost_Templete;
			break;
		case "Pet":
			templete = Revenue_Idle_Templete;
			break;
		}
		// Removed again in OnDestroy, so a destroyed entry is not refreshed.
		UIEventListener.Get(actionButton).onClick = Upgrade;
		GameManager.Instance.OnMoneyChanged += RefreshCanBuyStatus;

		// The info object calls back here when its lock state changes, so name, icon and applied
		// bonus stay in step.
		Info.LevelLockedAction = RefreshLevelLocked;
		RefreshLevelLocked ();
		RefreshLevelStatic ();
		RefreshCanBuyStatus ();
	}

    /// <summary>
    /// 刷新此等级的静态数据
    /// </summary>
    public void RefreshLevelStatic()
    {
		// Level 0 means not yet bought: the buy button shows the cost and the gain a purchase
		// would give.
		if (Info.State.level == 0) {
			BuyButton.SetActive (true);
			actionButton.SetActive (false);

			buyCostLabel.text = Info.CurrentCost ().ToString () + " &";
			UISprite bg = BuyButton.GetComponent<UISprite>();
			// The buy button's click is only wired while money suffices; RefreshCanBuyStatus
			// rewires it when money changes.
			if (GameManager.Instance.HasEnoughMoney(Info.CurrentCost())) { 
				bg.spriteName = SPRITE_ENABLE;
				UIEventListener.Get(BuyButton).onClick = Upgrade;
			} else {
				bg.spriteName = SPRITE_DISABLE;
				UIEventListener.Get(BuyButton).onClick = null;
			}
			// DeltaRevenue is a fraction; times 100 gives the percent shown, e.g. 0.05 shows as
			// "+5% ...".
			businessReveueText.text = String.Format(templete,Info.DeltaRevenue() * 100);
		}else { 
			BuyButton.SetActive (false);
			actionButton.SetActive (true);
			businessCostText.text = Info.CurrentCost().ToString() + " &";
			businessDeltaRevenue.text = String.Format(Delta_Revenue_Templete,Info.DeltaRevenue() * 100);
			// Once owned, the template shows the total current bonus, while the delta label shows
			// the next upgrade's gain.
			businessReveueText.text = String.Format(templete,Info.CurrentRevenue() * 100);
		}
		businessLevelText.text = String.Format(LEVEL_TEMPLETE, Info.State.level);
    }

    #endregion

    #region 私有方法

    void OnDestroy()
    {
        GameManager.Instance.OnMoneyChanged -= RefreshCanBuyStatus;
    }

    /// <summary>
    /// 刷新是否能够升级
    /// </summary>
    void RefreshCanBuyStatus()
    {
        // Runs on every money change so the buy button and the upgrade background track
        // affordability.
        RefreshLevelStatic();
        if (GameManager.Instance.HasEnoughMoney(Info.CurrentCost()))
        {
            ButtonBackground.spriteName = SPRITE_ENABLE;
        }
        else
        {
            ButtonBackground.spriteName = SPRITE_DISABLE;
        }
    }

    /// <summary>
    /// 执行升级操作
    /// </summary>
    void Upgrade(GameObject gameObject)
	{
        // Money is checked again at click time, because the sprite may be stale.
        if (GameManager.Instance.HasEnoughMoney(Info.CurrentCost()))
        {
			showLight ();
			// The upgrade is applied before the refreshes so they read the new level and cost.
			Info.Upgrade();
            RefreshLevelStatic();
            RefreshCanBuyStatus();
            GameManager.Instance.onShowCharactorShader(Info.id);
		}
	}

    /// <summary>
    /// 刷新是否解锁
    /// </summary>
    void RefreshLevelLocked()
    {
        businessName.text = Info.name;
        icon.spriteName = Info.IconSprite();

        //装饰品类型（装饰加成类型）改变时
        if (Info.id.Equals("Pet")) {
            //宠物 加钱速度
            GameManager.Instance.OnPetApplied(Info.State.level>0);
        } else {
            // The applied flag is passed as the string "True" or "False" from bool.ToString().
            GameManager.Instance.OnAdronmentApplied(Info.id,(Info.State.level>0).ToString());
        }
    }
    #endregion
}
