/*
 * A consumable bought with real money that turns on automatic collection. Buy keeps the UI's
 * callback and sends a cash purchase request through the app bridge. On success the purchase is
 * tracked and Apply turns the state on, sets a saved flag, collects at once if the chest is
 * already full and reports success. State is loaded and saved per asset name, and there is no
 * timer.
 */
using Entity.Game.Prop.consumption;
using UnityEngine;
using Util;
using Entity.Game.Prop;
using Entity.Prop;
using Module;
using Debug = UnityEngine.Debug;
using Entity.Game.Base;
using System;

namespace Entity.Game.Prop
{

    [CreateAssetMenu(menuName = "Idle Asset/Consumption/Auto Collect")]
    public class AutoCollect : BaseConsumption, IHolderProduct
    {
        [HideInInspector]
        public IdleState State;
        /// <summary>
        /// Stored by Buy so Apply, run later from the purchase callback, can report success; it
        /// stays null if Apply runs without a purchase.
        /// </summary>
        private BaseConsumption.BuyResult _buyResult;

        protected override bool Read2Buy(BuyResult buyResult)
        {
            // No in-game balance is checked; the purchase request decides.
            return true;
        }

        protected override void Buy(BuyResult buyResult)
        {
            this._buyResult = buyResult;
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
            AppUnityBridge.Instance._Purchase(info, new AppUnityBridge.PurchaseCallback(this.purchaseResult));
        }

        private void purchaseResult(Boolean result)
        {
            if (result)
            {
                AppUnityBridge.Instance._TrackPurchaseItem(price, consumptionName, 1, 0, 1);
                Apply();
            }
        }

        public override void Load()
        {
            // A missing saved state gives an inactive one with lastTime -1.
            State = IdleTools.States.LoadBusinessState(name) ?? new IdleState{
                active = false,
                lastTime = -1
            };
        }

        public override void Save()
        {
            IdleTools.States.SaveBusinessState(State, name);
        }

        public override void Apply()
        {
            State.active = true;
            PlayerPrefs.SetInt("auto_collect", 1);
            //如果已经开启，且宝箱满了
            if(MinerGameDataCenter.Instance.IsChestFull()){
                MinerGameDataCenter.Instance.autoCollectEvent();
            }
            if (_buyResult != null)
            {
                _buyResult.Invoke(true);
            }
        }

        public bool Actived()
        {
            return State.active;
        }

        public long LastTime()
        {
            return State.lastTime;
        }

        public TimerTask TimerTask()
        {
            return null;
        }
    }

}
