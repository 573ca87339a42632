/*
 * A one-second countdown component. Start turns TimeInSecond into a TimeSpan and, if it is
 * positive, starts a coroutine that lowers both each second, sends the remaining span to
 * CountDownEvent and finally calls CountFinish. UpdateLeftTime takes off time spent elsewhere and
 * ends the count at once if that covers what is left.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Entity.Game.Prop
{
    public class TimerTask : MonoBehaviour
    {
        public long TimeInSecond;
        public String FormatTimeStr;
        public OnCountFinish CountFinish;
        public OnCountDown CountDownEvent;
        private TimeSpan _timeSpan;
        private readonly TimeSpan _interval = new TimeSpan(0, 0, 1);
        private Coroutine _countDownRoutine;

        public void Start()
        {
            // TimeInSecond must be set before Start runs; zero or less starts no coroutine, so
            // CountFinish is never called from here.
            _timeSpan = new TimeSpan(TimeInSecond * TimeSpan.TicksPerSecond);
            if (TimeInSecond > 0)
            {
                _countDownRoutine = StartCoroutine(CountDown());
            }
        }

        IEnumerator CountDown()
        {
            while (TimeInSecond > 0)
            {
                yield return new WaitForSeconds(1);
                TimeInSecond--;
                _timeSpan = _timeSpan - _interval;
                if (CountDownEvent != null)
                {
                    CountDownEvent.Invoke(_timeSpan);
                }
            }
            CountFinish.Invoke();
        }

        public long GetLeftTime()
        {
            // Whole seconds left, e.g. 70 after 30 seconds of a 100-second count.
            return _timeSpan.Ticks / TimeSpan.TicksPerSecond;
        }

        public void UpdateLeftTime(long spendTimeInSecond)
        {
            if (TimeInSecond <= 0)
            {
                return;
            }
            if (spendTimeInSecond >= TimeInSecond)
            {
                CountFinish.Invoke();
                if (_countDownRoutine != null)
                {
                    StopCoroutine(_countDownRoutine);
                }
                TimeInSecond = 0;
                _timeSpan = TimeSpan.Zero;
            }
            else
            {
                // Example: 100 left and 30 spent gives 70; a running coroutine keeps counting from
                // the new value.
                TimeInSecond -= spendTimeInSecond;
                _timeSpan = new TimeSpan(TimeInSecond * TimeSpan.TicksPerSecond);
            }
        }

        public delegate void OnCountDown(TimeSpan leftTime);

        public delegate void OnCountFinish();
    }
}
