/*
 * A consumable bought with real money that adds a fixed number of diamonds. Buy sends a cash
 * purchase request through the app bridge, and only a successful result tracks the purchase and
 * calls Apply, which adds DiamondAmount.
 */
using System;
using Entity.Game.Base;
using Entity.Prop;
using UnityEngine;
using Util;

namespace Entity.Game.Prop
{

    [CreateAssetMenu(menuName = "Idle Asset/Consumption/BuyDiamond")]
    public class BuyDiamond : BaseConsumption
    {
        public Int32 DiamondAmount;

        protected override bool Read2Buy(BuyResult buyResult)
        {
            // No in-game balance is checked.
            return true;
        }

        protected override void Buy(BuyResult buyResult)
        {
            PurchaseInfo info = new PurchaseInfo
            {
                sku = string.Empty,
                purchaseMethod = "cash",
                checkOnly = true,
                IapInfo = new IapInfo
                {
                    productId = ProductId,
                    price = price
                }
            };
            // Buy does not keep buyResult, so the item view is not called back for this item.
            AppUnityBridge.Instance._Purchase(info, new AppUnityBridge.PurchaseCallback(this.purchaseResult));
        }
        
        private void purchaseResult(Boolean result)
        {
            if (result)
            {
                AppUnityBridge.Instance._TrackPurchaseDiamonds(price, DiamondAmount, 1);
                Apply();
            }
        }

        public override void Apply()
        {
            GameManager.Instance.ChangeDiamond(DiamondAmount);
        }
    }
}
