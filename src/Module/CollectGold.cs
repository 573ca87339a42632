/*
 * Collects the chest's coins on a click, or on chest-full and auto-collect events when the
 * auto-collect key exists, and shows a coin shower. Good users collect locally, except that every
 * collect_video_interval-th manual collect opens a Video2XPanel instead. Other users send
 * production speed and amount to the host and keep the amount for the big-win check.
 * StartCollectAnimation launches delayed coins, Flip tweens each one, and OnFliped destroys it and
 * counts landings against FlipCount.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Util;
using Money = Libs.MoneyNumber.MoneyNumber;

namespace Module
{
    public class CollectGold : MonoBehaviour
    {
        public GameObject GoldObject;
        public GameObject parentGameObject;
        public float FlipEndY;
        private int currentClick;
        private int FlipCount;
        private int currentFlipCount;
        private Money BoxCoinsCopy = 0;

        private void Start()
        {
            // Replaces any other click handler on this object.
            UIEventListener.Get(gameObject).onClick = CollectClick;
            // Both events run the same handler, and OnDestroy removes them so a destroyed
            // collector is not called.
            MinerGameDataCenter.Instance.chestFullEvent += chestFullEvent;
            MinerGameDataCenter.Instance.autoCollectEvent += chestFullEvent;
        }

        private void OnDestroy()
        {
            MinerGameDataCenter.Instance.chestFullEvent -= chestFullEvent;
            MinerGameDataCenter.Instance.autoCollectEvent -= chestFullEvent;
        }

        private void chestFullEvent()
        {
            if (PlayerPrefs.HasKey(Const.KEY_AUTO_COLLECT))
            {
                CollectClick(gameObject);
            }
        }

        private void CollectClick(GameObject button)
        {
            // Tracking runs before the empty check, so clicks on an empty box are logged too.
            AppUnityBridge.Instance._TrackCustomeEvent("donald", GameManager.Instance.isGoodUser()? "good_click": "money_click", "collec");
            Money money = MinerGameDataCenter.Instance.GameStatus.current_box_coins;
            // With nothing to collect there is no animation and no collect call.
            if (money <= (Money) 0)
            {
                return;
            }

            if (GameManager.Instance.isGoodUser())
            {
                if (PlayerPrefs.HasKey(Const.KEY_AUTO_COLLECT))
                {
                    StartCollectAnimation(money);
                    MinerGameDataCenter.Instance._CollectMiner(null);
                }
                else
                {
                    // currentClick counts manual collects since the last panel. At the interval,
                    // this click opens the panel and collects nothing, then the count restarts.
                    // Example: an interval of 3 gives three collects, then a panel.
                    if (currentClick >= GameManager.Instance.DonaldConfig.collect_video_interval)
                    {
                        Money copyMoney = money.Clone();
                        GameObject video2XPanel = Resources.Load<GameObject>("Prefabs/Video2XPanel");
                        video2XPanel = GameObject.Instantiate(video2XPanel, GameObject.Find("DonaldPanel").transform,
                            false);
                        var video2XManager = video2XPanel.GetComponent<Video2XManager>();
                        // The panel gets a Clone of the amount and a reference to this collector.
                        video2XManager.Number = copyMoney;
                        video2XManager.CollectGold = this;
                        currentClick = 0;
                    }
                    else
                    {
                        StartCollectAnimation(money);
                        MinerGameDataCenter.Instance._CollectMiner(null);
                        currentClick++;
                    }
                }
            }
            else
            {
                StartCollectAnimation(money);
                var minerGameCollectInfo = new Entity.Game.MinerGameCollectInfo
                {
                    production_speed = MinerGameDataCenter.Instance.GameStatus.production_speed.ToInt(),
                    expect_reward = money.ToInt()
                };
                // This is kept so that the final coin of the shower can report the amount to the
                // host, added to that of a shower still landing.
                BoxCoinsCopy += money;
                MinerGameDataCenter.Instance._CollectMiner(minerGameCollectInfo);
            }
        }

        public void StartCollectAnimation(Money gameStatusCurrentBoxCoins)
        {
            
            Singleton<SoundManager>.Instance.playGetGold();
            // Fill ratio of the box at the moment of collection.
            Money moneyNumber = gameStatusCurrentBoxCoins / MinerGameDataCenter.Instance.GameStatus.box_capacity;
            // The coin count is the ratio times 100, clamped to 3 through 100, so even a tiny
            // amount throws 3 coins and a full box throws 100.
            Money flipCount = moneyNumber * 100 <= 3 ? 3 : moneyNumber * 100;
            flipCount = flipCount >= 100 ? 100 : flipCount;
            // Whole coins, launched and counted alike. Added to the coins still in flight, so
            // OnFliped can tell when the last coin of every shower lands.
            int coins = flipCount.ToInt();
            FlipCount += coins;
            for (int i = 0; i < coins; i++)
            {
                // Each coin waits a random 0 to 1.2 seconds, so the shower spreads out over time.
                StartCoroutine(DelayToInvokeDo(Random.Range(0, 1.2f)));
            }
        }

        IEnumerator DelayToInvokeDo(float delaySeconds)
        {
            yield return new WaitForSeconds(delaySeconds);
            Flip();
        }

        void Flip()
        {
            // Every coin is a fresh copy of GoldObject under parentGameObject, starting at the
            // prefab's own local position.
            var goldObject = GameObject.Instantiate(GoldObject, parentGameObject.transform);
            var randomStartX = Random.Range(goldObject.transform.localPosition.x - 70,
                goldObject.transform.localPosition.x + 110);
            var randomStartY = Random.Range(FlipEndY - 40, FlipEndY + 40);
            // The start x is -70 to +110 from the prefab x. The end x lies halfway back toward the
            // prefab x, and the end y lies within 40 of FlipEndY.
            var randomEndX = Mathf.Lerp(goldObject.transform.localPosition.x, randomStartX, 0.5f);
            goldObject.SetActive(true);
            var tweenPosition = goldObject.GetComponent<TweenPosition>();
            tweenPosition.from = new Vector2(randomStartX, goldObject.transform.localPosition.y);
            tweenPosition.to = new Vector2(randomEndX, randomStartY);
            tweenPosition.duration = 1.2f;
            tweenPosition.enabled = true;
            // OnFliped is found by name with one GameObject parameter, so its name and signature
            // must stay as they are.
            var finished = new EventDelegate(this, "OnFliped");
            finished.mParameters = new EventDelegate.Parameter[1];
            finished.mParameters[0] = new EventDelegate.Parameter(goldObject);
            tweenPosition.onFinished.Add(finished);
        }

        public void OnFliped(GameObject obj1)
        {
            currentFlipCount++;
            // Only the last coin in flight of host-reported showers triggers the big-win check, with
            // their amounts together. For good users the counters are never reset here.
            if (currentFlipCount == FlipCount && !GameManager.Instance.IsGoodUser &&
                BoxCoinsCopy.ToInt() != 0)
            {
                AppUnityBridge.Instance._CheckShowBigWin(BoxCoinsCopy.ToInt());
                currentFlipCount = 0;
                FlipCount = 0;
                BoxCoinsCopy = 0;
            }
            // The coin is destroyed whether or not it was the last.
            DestroyImmediate(obj1);
        }
    }
}
