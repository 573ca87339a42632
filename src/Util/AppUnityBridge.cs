/*
 * MonoBehaviour bridge between game code and the host platform. Outgoing calls go through the
 * static Instance and are passed to a PlatformHelper, which _Init creates in Awake. Methods ending
 * in Callback parse a JSON string with JsonUtility and pass the result to GameManager or
 * MinerGameDataCenter. Purchases link both directions: _Purchase stores a callback by product id,
 * and _OnPurchaseCallback invokes and removes it when a result for that id arrives. Instance is
 * null until this component's Awake has run.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Util;

namespace Util
{
    public class AppUnityBridge : MonoBehaviour
    {
        public delegate void PurchaseCallback(bool status);

        /// <summary>
        /// Assigned in Awake; null before then, and replaced by any AppUnityBridge that wakes
        /// later.
        /// </summary>
        public static AppUnityBridge Instance;
        /// <summary>
        /// Created once in _Init, and every outgoing method below forwards to it, so _Init must run
        /// before any of them.
        /// </summary>
        private PlatformHelper _platformHelper;
        private const string PUBLIC_KEY = "YOUR_PLAY_BILLING_PUBLIC_KEY";
        /// <summary>
        /// Pending purchase callbacks keyed by product id, at most one per id. A later _Purchase
        /// for the same id replaces the earlier callback.
        /// </summary>
        public Dictionary<string, PurchaseCallback> PurchaseCallbacks = new Dictionary<string, PurchaseCallback>();

        /// <summary>
        /// Setting Instance and the helper in Awake rather than Start lets other objects' Start
        /// methods call the bridge.
        /// </summary>
        private void Awake()
        {
            Instance = this;
            _Init();
        }

        void OnDestroy()
        {
            Debug.Log("AppUnityBridge OnDestroy");
        }

        // Use this for initialization
        void Start()
        {
            Debug.Log("AppUnityBridge Start");
            // Runs in Start, after Awake has created the platform helper this call needs.
            _MainSceneStart();
        }

        /**
         * 初始化
         */
        public void _Init()
        {
            // AndroidHelper is the only PlatformHelper implementation created here.
            _platformHelper = new AndroidHelper();
            _platformHelper._Init();
        }

        /**
         * 初始化 Donald graph config
         */
        public void _InitDonaldConfig(string donaldConfigStr)
        {
            // The parsed object replaces GameManager's DonaldConfig as a whole; fields absent from
            // the JSON keep the values a new DonaldConfig has.
            GameManager.Instance.DonaldConfig = JsonUtility.FromJson<Entity.DonaldConfig>(donaldConfigStr);
            Debug.Log(JsonUtility.FromJson<Entity.DonaldConfig>(donaldConfigStr));
        }

        /**
         * 拉取prop列表回调
         */
        public void _FetchPropListCallback(string propList)
        {
            Debug.Log("_FetchPropListCallback  " + propList);
            Entity.Prop.PropsObject propObject = JsonUtility.FromJson<Entity.Prop.PropsObject>(propList);
            GameManager.Instance.OnGotProps(propObject);
        }

        /**
         * 拉取玩家物品回调
         */
        public void _FetchUserPackageCallback(string userPackage)
        {
            Debug.Log("_FetchUserPackageCallback  " + userPackage);
            Entity.Prop.GamePackageContainer userPackageContainer = JsonUtility.FromJson<Entity.Prop.GamePackageContainer>(userPackage);
            GameManager.Instance.OnGotUserPackage(userPackageContainer);

            // Chains the next request: miner status is fetched only after the user package has
            // been handed to GameManager.
            _GetMinerStatus();
        }

        /**
         * 拉取prop列表
         */
        public void _FetchPropList()
        {
            Debug.Log("unity call android _FetchPropList");
            _platformHelper._FetchPropList();
        }

        /**
         * 拉取玩家物品
         */
        public void _FetchUserPackage()
        {
            _platformHelper._FetchUserPackage();
        }

        /**
         * 刷新MinerStatus
         */
        public void _RefreshMinerStatus(Entity.Game.MinerGameRefreshInfo minerGameRefreshInfo)
        {
            _platformHelper._RefreshMinerStatus(minerGameRefreshInfo);
        }

        /**
         * 刷新minerStatus callback
         */
        public void _MinerStatusCallback(string minerStatus)
        {
            Entity.Game.MoneyUserMinerStatus moneyUserMinerStatus = JsonUtility.FromJson<Entity.Game.MoneyUserMinerStatus>(minerStatus);
            Debug.Log("callback moneyUserMinerStatus = " + minerStatus);

            // Only these four fields are filled, each wrapped in a MoneyNumber built from the
            // parsed status; any other field of MinerGameStatus keeps its default.
            Entity.Game.MinerGameStatus gameMinerStatus = new Entity.Game.MinerGameStatus {
                production_speed = new Libs.MoneyNumber.MoneyNumber(moneyUserMinerStatus.production_speed),
                extra_coin_speed = new Libs.MoneyNumber.MoneyNumber(moneyUserMinerStatus.extra_coin_speed),
                box_capacity = new Libs.MoneyNumber.MoneyNumber(moneyUserMinerStatus.box_capacity),
                current_box_coins = new Libs.MoneyNumber.MoneyNumber(moneyUserMinerStatus.current_box_coins)
            };

            Module.MinerGameDataCenter.Instance.RefreshMinerGameStatus(gameMinerStatus);
        }

        /**
         * 获取MinerStatus
         */
        public void _GetMinerStatus()
        {
            _platformHelper._GetMinerStatus();
        }

        /**
         * 领取奖励
         */
        public void _CollectMiner(Entity.Game.MinerGameCollectInfo minerGameCollectInfo)
        {
            _platformHelper._CollectMiner(minerGameCollectInfo);
        }

        /**
         * 购买
         */
        public void _Purchase(Entity.Prop.PurchaseInfo purchaseInfo, PurchaseCallback purchaseCallback)
        {
            // A null callback is not stored. The purchase still goes out, and its result is
            // ignored unless an earlier callback for the same product id is still pending.
            if (purchaseCallback != null)
            {
                // The key is IapInfo.productId even for non-cash purchases, so _OnPurchaseCallback
                // can match a result only by that id.
                if (PurchaseCallbacks.ContainsKey(purchaseInfo.IapInfo.productId))
                {
                    PurchaseCallbacks[purchaseInfo.IapInfo.productId] = purchaseCallback;
                }
                else
                {
                    PurchaseCallbacks.Add(purchaseInfo.IapInfo.productId, purchaseCallback);
                }
                Debug.Log("add purchaseCallback size = " + PurchaseCallbacks.Count);
            }

            // The method is compared with "cash" after lowercasing, so "Cash" and "CASH" match.
            // Any other method sends an empty product id and an empty price.
            bool isCash = purchaseInfo.purchaseMethod.ToLower().Equals("cash");
            Entity.Prop.IapInfo iapInfo = purchaseInfo.IapInfo;

            // The price is formatted with the device's current culture, so 0.99 is sent as "0,99"
            // on a comma-decimal locale.
            _platformHelper._Purchase(purchaseInfo.sku, purchaseInfo.purchaseMethod, isCash ? iapInfo.productId : string.Empty, isCash ? iapInfo.price.ToString(CultureInfo.CurrentCulture) : string.Empty, PUBLIC_KEY, purchaseInfo.checkOnly);
        }

        /**
         * 购买回调
         */
        public void _OnPurchaseCallback(string purchaseResultStr)
        {
            Debug.Log(purchaseResultStr + " ；PurchaseCallbacks size = " + PurchaseCallbacks.Count);
            Entity.Prop.PurchaseResult purchaseResult = JsonUtility.FromJson<Entity.Prop.PurchaseResult>(purchaseResultStr);
            // A result with no product_id, or with an id that has no stored callback, is dropped
            // without any call.
            if (PurchaseCallbacks.Count > 0 && purchaseResult.product_id != null)
            {
                if (PurchaseCallbacks.ContainsKey(purchaseResult.product_id))
                {
                    var purchaseCallback = PurchaseCallbacks[purchaseResult.product_id];
                    // The callback runs before its entry is removed, so one result fires it at
                    // most once. If the callback throws, the entry stays in the dictionary.
                    purchaseCallback(purchaseResult.result);

                    PurchaseCallbacks.Remove(purchaseResult.product_id);
                }
            }
        }

        /**
         * Donald开始按钮被点击
         */
        public void _StartBtnClick()
        {
            _platformHelper._StartBtnClick();
        }

        /**
         * 游戏结算结束
         */
        public void _GameEnd()
        {
            _platformHelper._GameEnd();
        }

        /**
         * 场景切换
         */
        public void _ChangeScene(string sceneName)
        {
            Debug.Log("_ChangeScene");

            // This only starts an asynchronous load through GameSceneManager; nothing here waits
            // for the load to finish.
            GameSceneManager.Instance.LoadSceneAsync(sceneName);
        }

        /**
         * 场景加载完毕回调
         */
        public void _OnSceneLoaded()
        {
            Debug.Log("scene_loaded");
            _platformHelper._OnSceneLoaded();
        }

        /**
         * UI加载完成回调
         */
        public void _UILoaded()
        {
            _platformHelper._UILoaded();
        }

        /**
         * 退出游戏(退出activity)
         */
        public void _QuitUnityActivity()
        {
            _platformHelper._QuitUnityActivity();
        }
        
        // 延时
        private System.Collections.IEnumerator DelayAction(float dTime, System.Action callback)
        {
            yield return new WaitForSeconds(dTime);
            callback();
        }

        /**
         * mainScene start
         */
        public void _MainSceneStart()
        {
            _platformHelper._MainSceneStart();
        }

        /**
         * 刷新金钱数目
         */
        public void _RefreshMoneyNumber(string moneyNumber)
        {
            _platformHelper._RefreshMoneyNumber(moneyNumber);
        }

        /**
         * 增加额外收集
         */
        public void _AddExtraBoxCoins(string reward)
        {
            // The reward is parsed with a dot for decimals, whatever the device's locale. A
            // non-number throws FormatException.
            GameManager.Instance.OperatorStatus.AddBoxCoins((Libs.MoneyNumber.MoneyNumber)double.Parse(reward, System.Globalization.CultureInfo.InvariantCulture));
        }

        /**
         * 增加额外当前金钱数
         */
        public void _AddExtraCurMoney(string reward)
        {
            // Uses the same invariant-culture parse as _AddExtraBoxCoins, but the amount goes to
            // GameManager.AddExtraMoney instead of the box.
            GameManager.Instance.AddExtraMoney((Libs.MoneyNumber.MoneyNumber)double.Parse(reward, System.Globalization.CultureInfo.InvariantCulture));
        }

        /**
         * 打开设置界面
         */
        public void _GoToSetting()
        {
            Debug.Log("goToSetting");
            _platformHelper._GoToSetting();
        }

        /**
         * 拉起视频
         */
        public void _PlayVideo(Entity.PlayVideoInfo info)
        {
            Debug.Log("PlayVideo:" + JsonUtility.ToJson(info));
            // The info is serialized twice, once for the log and once for the call, so the helper
            // receives JSON text rather than the object.
            _platformHelper._PlayVideo(JsonUtility.ToJson(info));
        }

        /**
         * facebookSDK是否已登陆检测
         */
        public void _CheckFBLogin()
        {
            Debug.Log("checkFBLogin");
            _platformHelper._CheckFBLogin();
        }

        /**
         * facebookSDK登录
         */
        public void _FBLogin()
        {
            Debug.Log("FBLogin");
            _platformHelper._FBLogin();
        }

        /**
         * 更改钻石
         */
        public void _ChangeDiamonds(int reward)
        {
            GameManager.Instance.ChangeDiamond(reward);
        }

        /**
         * 更改bgm
         */
        public void _ChangeDonaldBgMusic(string open)
        {
            // Only the exact lowercase string "true" passes true; "True", "1" or null all pass
            // false.
            SoundManager.Instance.ChangeButtonMusicStatus("true".Equals(open));
        }

        /**
         * 展示native广告
         */
        public void _OpenNativeAd(string key)
        {
            Debug.Log("_OpenNativeAd : " + key);
            _platformHelper._OpenNativeAd(key);
        }

        /**
         * 关闭native广告
         */
        public void _CloseNaticeAd()
        {
            Debug.Log("_CloseNaticeAd");
            _platformHelper._CloseNaticeAd();
        }
        
        /**
         * 统计购买钻石
         */
        public void _TrackPurchaseDiamonds(double money, double diamonds, int source)
        {
            _platformHelper._TrackPurchaseDiamonds(money, diamonds, source);
        }

        /**
         * 统计购买物品
         */
        public void _TrackPurchaseItem(double money, string item, int quantity, double price, int source)
        {
            _platformHelper._TrackPurchaseItem(money, item, quantity, price, source);
        }

        /**
         * 统计花钻购买物品行为
         * */
        public void _TrackBuyGoods(string good_name, int quantity, double price)
        {
            _platformHelper._TrackBuyGoods(good_name, quantity, price);
        }

        /**
         * 统计自定义事件
         */
        public void _TrackCustomeEvent(string eventId, string key1, string value1)
        {
            // Forwards a single key/value pair; the overload below carries two.
            _platformHelper._TrackCustomeEvent(eventId, key1, value1);
        }

        /**
         * 统计自定义事件
         */
        public void _TrackCustomeEvent(string eventId, string key1, string value1, string key2, string value2)
        {
            _platformHelper._TrackCustomeEvent(eventId, key1, value1, key2, value2);
        }

        /**
         * 通知宝箱满的提示
         */
        public void _RemindChestFull(long time)
        {
            _platformHelper._RemindChestFull(time);
        }

        /**
         * 取消宝箱满的提示
         */
        public void _CancelChestFullReminded()
        {
            _platformHelper._CancelChestFullReminded();
        }

        /**
         * 开始老虎机游戏
         */
        public void _OnDonaldStart()
        {
            _platformHelper._OnDonaldStart();
        }

        /**
         * 判断是否显示bigwin弹窗
         */
        public void _CheckShowBigWin(int collectReward)
        {
            Debug.Log("_CheckShowBigWin");
            // The int reward is sent as its decimal string, so 1500 becomes "1500", because the
            // helper takes a string.
            _platformHelper._CheckShowBigWin(collectReward.ToString());
        }
    }
}
