using UnityEngine;
using System;
using Entity.Game.Base;
using Libs.MoneyNumber;

/// <summary>
/// 修饰,比如卡帽子的动效和其他数值变动
/// </summary>
[CreateAssetMenu (menuName = "Idle Asset/Decoration")]
public class Decoration : BaseProp
{
	[Space]
	public float startingRevenueMultuplier;
	[Space]
	public float deltaRevenueCoefficient;
	[Space]
	public float startingInvestCost;
	[Space]
	public float costCoefficient;

	protected MoneyNumber countRevenue (int level)
	{
		// Revenue is linear: deltaRevenueCoefficient * level. Level 0 gives 0.
		return deltaRevenueCoefficient * level;
	}

	protected MoneyNumber countCost (int level)
	{
		if (level == 0) {
			return 0;
		}
		return new MoneyNumber (startingInvestCost) * Math.Pow (costCoefficient, level - 1);
	}

	protected override bool DefaultActive ()
	{
		return false;
	}

	protected override void OnSetup ()
	{
		if (id.Equals ("Pet")) {
			GameManager.Instance.OnPetApplied (State.level > 0);
		} else {
			GameManager.Instance.OnAdronmentApplied (id, (State.level > 0).ToString());
		}
		curRevenue = countRevenue (State.level);
		// At setup the full revenue is applied. OnUpgrade later applies only the delta, so
		// ApplyById must add up across calls.
		ApplyById (curRevenue.ToFloat ());
		CountNextLevelValue ();
	}

	public void ApplyById (float applyRevenue)
	{
		switch (id) {
			case "Pet":
					GameManager.Instance.OperatorStatus.ChangeIdleMultipler (1 + applyRevenue);	
					break;
			case "Glasses":
					GameManager.Instance.OperatorStatus.ChangeTapMultiplier (1 + applyRevenue);	
					break;
			case "Hat":
					// A Hat cuts costs by applyRevenue, and the factor passed is never below 0.
					GameManager.Instance.OperatorStatus.ChangeCostMultiplier (Math.Max (0, 1 - applyRevenue));
					break;
		}
	}

	private void CountNextLevelValue ()
	{
		MoneyNumber nextLevelRevenue = countRevenue (State.level + 1);
		MoneyNumber nextLevelInvestCost = countCost (State.level + 1);
		deltaRevenue = nextLevelRevenue - curRevenue;
		curCost = nextLevelInvestCost;
	}

	protected override void OnUpgrade ()
	{
		// Only the increment is applied, followed by the cost, which is the price of the level
		// just bought. Only then is the next level computed.
		ApplyById (deltaRevenue.ToFloat ());
		GameManager.Instance.LoseMoney (curCost);
		curRevenue += deltaRevenue;
		CountNextLevelValue ();
	}
}
