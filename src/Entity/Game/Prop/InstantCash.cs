/*
 * A diamond-paid consumable that adds CoinsAmount coins at once; the item view sets that amount
 * from the current production speed.
 */
using UnityEngine;
using Entity.Game.Base;
using Libs.MoneyNumber;
using Module;
using Util;

namespace Entity.Game.Prop
{

    [CreateAssetMenu(menuName = "Idle Asset/Consumption/InstantCash")]
    public class InstantCash : BaseConsumptionBuyThingByDiamond
    {
        [HideInInspector]
        public MoneyNumber CoinsAmount;

        protected override void Buy(BuyResult buyResult)
        {
            // No request goes out: the purchase is applied straight away.
            Apply();
        }

        public override void Apply()
        {
            GameManager.Instance.ChangeDiamond((int)(-price));
            GameManager.Instance.OperatorStatus.GameStatus.CurrentMoney += CoinsAmount;
            GameManager.Instance.CollectMoney();

			// The coin animation starts on the scene object named Collect Button.
			GameObject.Find ("Collect Button").GetComponent<CollectGold> ().StartCollectAnimation (CoinsAmount);
        }
    }

}
