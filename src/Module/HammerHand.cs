/*
 * Turns taps on the hammer into bursts: each tap starts a 0.3-second window, and a burst ends when
 * a window runs out with no new tap. Update measures the burst's length and tap count and turns
 * the tap rate into the tween speed of the hand and hammer and into
 * MinerGameDataCenter.TapRotationalSpeed. At the end of a burst it calls RefreshMinerStatus. Game
 * start enables both tweens, and chest full or pause stops them.
 */
using UnityEngine;
using Util;

namespace Module
{
    public class HammerHand : MonoBehaviour
    {
        /// <summary>
        /// OnHammerStartPress fires on each counted tap, and OnHammerEndPress fires once when a
        /// burst ends.
        /// </summary>
        public delegate void HammerEndPress();

        public delegate void HammerStartPress();

        private TweenPosition handPositionTween;
        private TweenPosition hammerPositionTween;
        private float _accelerationInterval;
        private float _accelerationTime;
        private int _clickCount;
        public GameObject moveHand;
        public HammerStartPress OnHammerStartPress;
        public HammerEndPress OnHammerEndPress;

        private void Awake()
        {
            handPositionTween = moveHand.GetComponent<TweenPosition>();
            hammerPositionTween = this.GetComponent<TweenPosition>();
            UIEventListener.Get(gameObject).onClick = HammerClick;
            GameManager.Instance.OperatorStatus.gameStartEvent += onGameStart;
            GameManager.Instance.OperatorStatus.chestFullEvent += onChestFull;
            GameManager.Instance.OperatorStatus.OnGamePause += onChestFull;
        }

        private void OnDestroy()
        {
            GameManager.Instance.OperatorStatus.gameStartEvent -= onGameStart;
            GameManager.Instance.OperatorStatus.chestFullEvent -= onChestFull;
            GameManager.Instance.OperatorStatus.OnGamePause -= onChestFull;
        }

        void onGameStart()
        {
            handPositionTween.enabled = true;
            hammerPositionTween.enabled = true;
        }

        void onChestFull()
        {
            handPositionTween.enabled = false;
            hammerPositionTween.enabled = false;
        }

        private void Update()
        {
            if (_accelerationInterval > 0)
            {
                // The burst length includes the trailing 0.3 seconds after the last tap.
                _accelerationInterval -= Time.deltaTime;
                _accelerationTime += Time.deltaTime;
            }
            else if (_accelerationTime > 0)
            {
                // Runs once per burst, because the time is reset here.
                RefreshMinerStatus();
                _accelerationTime = 0;
                _clickCount = 0;
            }

            // The tap rate divided by 6, capped at 1. Example: 3 taps over 1 second give 0.5, so
            // the duration is 0.11 and the speed 2. Six taps in 0.5 seconds cap at 1, giving 0.07
            // and 3. With no burst the values are 0.15 and 1.
            float speed = _accelerationTime > 0 ? _clickCount / _accelerationTime / 6 : 0;
            float delta = Mathf.Min(speed, 1);
            float duration = Mathf.Lerp(0.15f, 0.07f, delta);
            MinerGameDataCenter.Instance.TapRotationalSpeed = Mathf.Lerp(1, 3, delta);

            handPositionTween.duration = duration;
            hammerPositionTween.duration = duration;
        }

        public void HammerClick(GameObject button)
        {
            AppUnityBridge.Instance._TrackCustomeEvent("donald",GameManager.Instance.isGoodUser()? "good_click": "money_click", "macke_more");
            // Tracking and sound run even when the chest is full, but such taps are not counted.
            Singleton<SoundManager>.Instance.playMakeMoreClick();
            if (MinerGameDataCenter.Instance.IsChestFull())
            {
                return;
            }

            if (OnHammerStartPress != null)
            {
                OnHammerStartPress();
            }

            // Each counted tap restarts the window rather than adding to it.
            _accelerationInterval = 0.3f;
            _clickCount++;
        }

        private void RefreshMinerStatus()
        {
            if (OnHammerEndPress != null)
            {
                OnHammerEndPress();
            }

            // Good users send no report, and only OnHammerEndPress runs.
            if (GameManager.Instance.isGoodUser())
            {
                return;
            }

            // end_time is the burst length in milliseconds. extra_coins is the burst seconds times
            // extra_coin_speed, truncated, so 1.5 seconds at 20 gives 30.
            var minerGameRefreshInfo = new Entity.Game.MinerGameRefreshInfo()
            {
                start_time = 0,
                end_time = (long) (_accelerationTime * 1000),
                extra_coin_speed = (MinerGameDataCenter.Instance.GameStatus.extra_coin_speed).ToInt(),
                extra_coins = (int) (_accelerationTime *
                                     (MinerGameDataCenter.Instance.GameStatus.extra_coin_speed).ToInt()),
                click_count = _clickCount,
            };
            AppUnityBridge.Instance._RefreshMinerStatus(minerGameRefreshInfo);
        }
    }
}
