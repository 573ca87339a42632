/*
 * A coin-bought consumable that turns on automatic making. Read2Buy checks the balance. Buy tracks
 * the purchase, takes the coins, sets a saved flag, applies and reports success. Apply marks the
 * state active and starts auto-making in the data center. State is kept per asset name.
 */
using Entity.Game.Prop.consumption;
using Entity.Game.Base;
using UnityEngine;
using Util;
using Module;

namespace Entity.Game.Prop.consumption
{
    [CreateAssetMenu(menuName = "Idle Asset/Consumption/Auto Make")]
    public class AutoMake : BaseConsumption, IHolderProduct
    {
        [HideInInspector]
        public IdleState State;

        protected override bool Read2Buy(BuyResult buyResult)
        {
            return GameManager.Instance.HasEnoughMoney((double)price);
        }

        protected override void Buy(BuyResult buyResult)
        {
            AppUnityBridge.Instance._TrackBuyGoods(name,1, price);
            // The coin price is taken straight away; Read2Buy has checked the balance.
            GameManager.Instance.LoseMoney((double)price);
            PlayerPrefs.SetInt("auto_make", 1);
            Apply();
            buyResult.Invoke(true);
        }

        public override void Apply()
        {
            State.active = true;
            MinerGameDataCenter.Instance.AutoMake();
        }

        public override void Save()
        {
            IdleTools.States.SaveBusinessState(State, name);
        }

        public override void Load()
        {
            State = IdleTools.States.LoadBusinessState(name) ?? new IdleState{
                active = false,
                lastTime = -1
            };
            // A saved active state is applied again on load, so auto-making resumes in a new
            // session.
            if (State.active)
            {
                Apply();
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
            // With no timer, the item view never follows a countdown for this item.
            return null;
        }

    }

}
