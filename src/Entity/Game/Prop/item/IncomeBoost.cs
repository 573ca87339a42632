/*
 * A diamond-bought boost that multiplies idle income for DurationInSecond seconds and carries over
 * pauses and restarts. Apply changes the idle multiplier by DeltaMultipler, hooks resume events
 * and starts a timer; when the timer ends, the reciprocal is passed back and the state is cleared.
 * Save stores the timer's seconds left. Load and PauseToResume subtract the time spent away and
 * either continue with the rest or end the boost, setting a coin correction for the seconds past
 * its end.
 */
using Entity.Game.Prop.consumption;
using Util;
using UnityEngine;
using Entity.Game.Base;
using Debug = UnityEngine.Debug;

namespace Entity.Game.Prop.item
{
    [CreateAssetMenu(menuName = "Idle Asset/Consumption/IncomeBoost")]
    public class IncomeBoost : BaseConsumptionBuyThingByDiamond, IHolderProduct
    {
        public delegate void OnCountDown();
        public long DurationInSecond;
        [HideInInspector]
        public IdleState State;
        public float DeltaMultipler;
        private TimerTask _timerTask;

        public OnCountDown CountDown;

        protected override void Buy(BuyResult buyResult)
        {
            GameManager.Instance.ChangeDiamond((int)(-price));
            // A fresh purchase always runs the full duration.
            State.lastTime = DurationInSecond;
            Apply();
            buyResult.Invoke(true);
        }

        public override void Apply()
        {
            State.active = true;
            GameManager.Instance.OperatorStatus.ChangeIdleMultipler(DeltaMultipler);

            // Removed first, so the handler is held once however often Apply runs.
            GameManager.Instance.PauseToResumeEvent -= PauseToResume;
            GameManager.Instance.PauseToResumeEvent += PauseToResume;
            _timerTask = GameManager.Instance.CreateTimerTask();
            _timerTask.CountFinish += OnLastTimeEnd;
            // Set here, before the timer's Start reads it.
            _timerTask.TimeInSecond = State.lastTime;
        }

        private void PauseToResume(long offlineTimeInSecond)
        {
            // Example: 50 s left and 80 s away gives -30, so the boost ended 30 s ago;
            // UpdateLeftTime then ends the timer, whose finish handler resets the state.
            long leftSeconds = _timerTask.GetLeftTime() - offlineTimeInSecond;
            if (State.active && leftSeconds < 0)
            {
                EndedAway(leftSeconds);
            }
            _timerTask.UpdateLeftTime(offlineTimeInSecond);
        }

        public override void Load()
        {
            State = IdleTools.States.LoadBusinessState(name) ?? new IdleState{
                active = false,
                lastTime = -1
            };
            if (State.lastTime > 0)
            {
                long offlineSecond = (long)IdleTools.TimeTools.TimeSpentOffline().TotalSeconds;
                Debug.Log("IncomeBoost offlineSecond = "+ offlineSecond);
                // Example: 3600 s saved and 600 s offline leaves 3000 s, applied again; 4000 s
                // offline gives -400, handled by EndedAway.
                long leftSeconds = State.lastTime - offlineSecond;
                if (leftSeconds > 0)
                {
                    State.lastTime = leftSeconds;
                    Apply();
                }
                else
                {
					EndedAway(leftSeconds);
					// Ended while away: off, so the shop offers it again and later loads skip it.
					State.active = false;
					State.lastTime = -1;
                }
            }
        }

        private void EndedAway(long leftSeconds)
        {
            // The seconds past the end (leftSeconds is zero or negative) earn the speed without this boost.
            GameManager.Instance.deltaIncomeBoostMoney = (double)leftSeconds * (1 - 1 / DeltaMultipler) * GameManager.Instance.OperatorStatus.GameStatus.OfflineProductionSpeed;
        }

        private void OnLastTimeEnd()
        {
            State.active = false;
            State.lastTime = -1;
            GameManager.Instance.OperatorStatus.ChangeIdleMultipler(1/DeltaMultipler);
        }

        public override void Save()
        {
            if(null != _timerTask)
            {
                // Seconds left on the running timer, so the next Load continues from here.
                State.lastTime = _timerTask.GetLeftTime();
            }
            IdleTools.States.SaveBusinessState(State, name);
        }

        public bool Actived()
        {
            return State.active;
        }

        public long LastTime()
        {
            // Returns the configured duration, not the seconds left; the item view only checks
            // that it is positive.
            return DurationInSecond;
        }

        public TimerTask TimerTask()
        {
            return _timerTask;
        }

    }

}
