using System;
using System.Collections;
using UnityEngine;

namespace Module
{
    public class Timer:MonoBehaviour
    {
        public int TimeInSecond;
        
        private UILabel _labelCountDown;
        private TimeSpan _timeSpan;
        private readonly TimeSpan _interval = new TimeSpan(0,0,1);
        public OnCountFinish CountFinish;
        
        // Use this for initialization
        void OnEnable ()
        {
            // TimeInSecond must be set before the object is enabled, because later changes only
            // affect the loop counter and not the label.
            _timeSpan = new TimeSpan(0,0,TimeInSecond);
            _labelCountDown = transform.GetComponent<UILabel>();
            UiUtils.formatTimeIntoLabel(_labelCountDown, _timeSpan);
            StartCoroutine(CountDown());
        }

        private IEnumerator CountDown()
        {
            // When TimeInSecond is zero or negative, the loop is skipped and CountFinish runs
            // immediately inside StartCoroutine.
            while (TimeInSecond > 0)
            {
                yield return new WaitForSeconds(1.0f);
                TimeInSecond--;
                _timeSpan -= _interval;
                UiUtils.formatTimeIntoLabel(_labelCountDown, _timeSpan);
            }

            if (CountFinish != null)
            {
                CountFinish();
            }
        }

        public delegate void OnCountFinish();
    }
}
