/*
 * Containers are props whose capacity and per-level price both grow geometrically with level.
 * Setup publishes the capacity to the operator status. CountSupportSkipLevel decides how many
 * levels one purchase buys and fills deltaRevenue and curCost. OnUpgrade then applies those values
 * and charges the cost.
 */
using UnityEngine;
using System;
using Libs.MoneyNumber;
using Entity.Game.Base;
using Entity.Game;

[CreateAssetMenu (menuName = "Idle Asset/Container")]
public class Container : BaseProp
{

	[Space]
	public float cost;
	[Space]
	public float costCoefficient;
	[Space]
	public float startCapacity;
	[Space]
	public float capacityCoefficient;

	MoneyNumber Capacity (int level)
	{
		// Level 0 gives startCapacity. For example, a start of 100 with coefficient 1.5 gives 225
		// at level 2.
		return new MoneyNumber (startCapacity) * Math.Pow (capacityCoefficient, level);
	}


	/// <summary>
	/// Reaching level 0 costs nothing. Level n costs cost times coefficient^(n-1) times the cost
	/// multiplier, so level 1 costs the base price.
	/// </summary>
	protected MoneyNumber countCost (int level)
	{
		if (level == 0) {
			return 0;
		}
		return 
            new MoneyNumber (cost) * Math.Pow (costCoefficient, level - 1)*GameManager.Instance.OperatorStatus.CostMultiplier;
	}


	protected override bool DefaultActive ()
	{
		return true;
	}


	protected override void OnSetup ()
	{
		GameManager.Instance.OnResChanged (id, PropSprite ());
		curRevenue = Capacity (State.level);
		curCost = countCost (State.level + 1);
		GameManager.Instance.OperatorStatus.SetupCapacity (curRevenue);
	}

	protected override void OnUpgrade ()
	{
		curRevenue += deltaRevenue;
		GameManager.Instance.OperatorStatus.ChangeCapacity (deltaRevenue);
		GameManager.Instance.OperatorStatus.gameStartEvent ();
		GameManager.Instance.LoseMoney (curCost);

	}

	public override void CountSupportSkipLevel ()
	{
		MinerGameStatus status = GameManager.Instance.OperatorStatus.GameStatus;
		MoneyNumber balance = status.CurrentMoney;

		int termCount = MoneyCalculate.CountMaxTermsOfGeometricSeries (countCost (State.level + 1), balance, costCoefficient);

		// At least one level is always bought. A global interval of -1 means no cap; any other
		// value caps the count of affordable levels.
		UpgradeInterval = GameManager.Instance.GlobalUpgradeInterval == -1 ? Math.Max (termCount, 1) : Math.Min (Math.Max (termCount, 1), GameManager.Instance.GlobalUpgradeInterval);
		MoneyNumber nextLevelRevenue = Capacity (State.level + UpgradeInterval);

		deltaRevenue = nextLevelRevenue - curRevenue;

		// The price is the sum of the next UpgradeInterval level prices, starting from the next
		// level's cost.
		curCost = MoneyCalculate.SumOfGeometricSeries (countCost (State.level + 1), UpgradeInterval, costCoefficient); 
	}
}
