/*
 * Character assets hold a flat cost and revenue. Setup turns these into money values, and only an
 * active character sends its hand sprite, name and revenue to the game manager, where the revenue
 * sets production speed. Its cost is scaled by the operator's current cost multiplier.
 */
using UnityEngine;
using Libs.MoneyNumber;
using Entity.Game.Base;

[CreateAssetMenu (menuName = "Idle Asset/Character")]
public class Character : BaseProp
{
	public float cost;
	public float revenue;


	protected MoneyNumber countRevenue ()
	{
		return new MoneyNumber (revenue);
	}

	protected MoneyNumber countCost ()
	{
		return new MoneyNumber (cost) * GameManager.Instance.OperatorStatus.CostMultiplier;
	}

	public override MoneyNumber CurrentCost ()
	{
		// Read at each call, so a Hat bought or upgraded later lowers it too.
		return countCost ();
	}

	/// <summary>
	/// With no saved state, BaseProp.Load uses this value, so a new character starts inactive.
	/// </summary>
	protected override bool DefaultActive ()
	{
		return false;
	}

	protected override void OnSetup ()
	{

		curRevenue = countRevenue ();
		curCost = countCost ();

		if (State.active) {
			GameManager.Instance.OnResChanged ("Hand", PropSprite ());
			GameManager.Instance.OnAdronmentApplied ("Character", Name ());
			GameManager.Instance.OperatorStatus.ChangeProductionSpeed (curRevenue);
		}
	}

	protected override void OnUpgrade ()
	{
	}
}
