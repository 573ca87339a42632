/*
 * An upgradable prop whose revenue grows linearly up to InitialLevel and geometrically after it,
 * while its cost grows geometrically per level. Setup adds the current revenue to production speed
 * and prices the next level. CountSupportSkipLevel picks how many levels one upgrade buys, with
 * their total cost and revenue gain, and OnUpgrade applies that gain and takes that cost.
 */
using Entity.Game;
using Entity.Game.Base;
using UnityEngine;
using System;
using Libs.MoneyNumber;

[CreateAssetMenu(menuName = "Idle Asset/RevenueInfo")]
public class RevenueInfo : BaseProp
{
	[Space]
	public float CostCoefficient;
	[Space]
	public float ManualCost;
	[Space]
	public float RevenueCoefficient;
	[Space]
	public float RevenueInitialRate;
	[Space]
	public float RevenueInitialConstant;
	public int InitialLevel;

	protected override bool DefaultActive()
	{
		return true;
	}

	protected override void OnSetup()
	{
		GameManager.Instance.OnResChanged(this.id, this.PropSprite());
		this.curRevenue = this.countRevenue(this.State.level);
        this.curCost = this.countCost(this.State.level + 1);
		GameManager.Instance.OperatorStatus.ChangeProductionSpeed(this.curRevenue);
	}

    protected override void OnUpgrade()
    {
        // Uses the deltaRevenue and curCost set by the last CountSupportSkipLevel.
        this.curRevenue += deltaRevenue;
		GameManager.Instance.OperatorStatus.ChangeProductionSpeed(deltaRevenue);
		GameManager.Instance.LoseMoney(curCost);
    }

    protected MoneyNumber countRevenue(int level)
    {
        if (level == 0)
        {
            return 0;
        }
        if (InitialLevel >= level)
        {
            // Example with rate 1, constant 0, InitialLevel 2 and coefficient 1.5: level 1 gives
            // 1, level 2 gives 2, and level 4 gives 2 × 1.5² = 4.5.
            return (Double)this.countInitialLevelRevenue(level);
        }
        float preRevenue = this.countInitialLevelRevenue(InitialLevel);
        int deltaLevel = level - InitialLevel;
        return preRevenue * Math.Pow((Double)RevenueCoefficient, (Double)deltaLevel);
    }

    protected MoneyNumber countCost(int level)
    {
        if (level == 0)
        {
            return 0;
        }
        // Example: ManualCost 10, coefficient 1.1 and multiplier 1 make level 1 cost 10 and level
        // 3 cost 10 × 1.21 = 12.1.
        return new MoneyNumber((Double)this.ManualCost) * Math.Pow((Double)this.CostCoefficient, (Double)(level - 1)) * GameManager.Instance.OperatorStatus.CostMultiplier;
    }

	private float countInitialLevelRevenue(int level)
	{
		return this.RevenueInitialRate * (float)level + this.RevenueInitialConstant;
	}

	public override void CountSupportSkipLevel()
    {
        MinerGameStatus status = GameManager.Instance.OperatorStatus.GameStatus;
        MoneyNumber curMoney = status.CurrentMoney;
        int canBuyNum = MoneyCalculate.CountMaxTermsOfGeometricSeries(this.countCost(State.level + 1), curMoney, CostCoefficient);
		// At least one level, capped by the global interval unless that is -1. Example: 25
		// affordable with cap 10 gives 10, with -1 gives 25, and 0 affordable gives 1.
		UpgradeInterval = GameManager.Instance.GlobalUpgradeInterval == -1 ? Math.Max(canBuyNum, 1) : Math.Min(Math.Max(canBuyNum, 1), GameManager.Instance.GlobalUpgradeInterval);
		MoneyNumber newRevenue = this.countRevenue(State.level + UpgradeInterval);
        deltaRevenue = newRevenue - this.curRevenue;
        curCost = MoneyCalculate.SumOfGeometricSeries(this.countCost(State.level + 1), UpgradeInterval, CostCoefficient);
    }
}
