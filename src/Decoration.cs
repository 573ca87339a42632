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
		// At setup the full revenue is applied. OnUpgrade later swaps the old level's factor for
		// the new one's, so the multipliers match a setup at that level.
		ApplyById (curRevenue.ToFloat ());
		CountNextLevelValue ();
	}

	public void ApplyById (float applyRevenue, float appliedRevenue = 0)
	{
		switch (id) {
			case "Pet":
					GameManager.Instance.OperatorStatus.ChangeIdleMultipler ((1 + applyRevenue) / (1 + appliedRevenue));	
					break;
			case "Glasses":
					GameManager.Instance.OperatorStatus.ChangeTapMultiplier ((1 + applyRevenue) / (1 + appliedRevenue));	
					break;
			case "Hat":
					// A Hat cuts costs by applyRevenue, and its factor is never below 0 (once 0, it stays).
					GameManager.Instance.OperatorStatus.ChangeCostMultiplier (appliedRevenue < 1 ? Math.Max (0, 1 - applyRevenue) / (1 - appliedRevenue) : 1);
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
		// The new level's factor replaces the old one's, followed by the cost, which is the price
		// of the level just bought. Only then is the next level computed.
		ApplyById ((curRevenue + deltaRevenue).ToFloat (), curRevenue.ToFloat ());
		GameManager.Instance.LoseMoney (curCost);
		curRevenue += deltaRevenue;
		CountNextLevelValue ();
	}
}
