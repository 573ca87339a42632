/*
 * Abstract set of calls that AppUnityBridge forwards to, with AppUnityBridge._Init creating an
 * AndroidHelper as the implementation. Each method is one request or notification, such as
 * fetching props or the user package, miner status, purchases, ads, video, login, analytics and
 * chest reminders. Every method returns void, so any result has to come back through
 * AppUnityBridge's callback methods.
 */
using Entity;
using Entity.Game;
using Entity.Prop;

namespace Util
{
    public abstract class PlatformHelper
    {
        public abstract void _Init();

        public abstract void _FetchPropList();

        public abstract void _RefreshMinerStatus(MinerGameRefreshInfo minerGameRefreshInfo);

        public abstract void _GetMinerStatus();

        public abstract void _CollectMiner(MinerGameCollectInfo minerGameCollectInfo);

        public abstract void _StartBtnClick();

        public abstract void _GameEnd();

        public abstract void _OnSceneLoaded();

        public abstract void _UILoaded();

        public abstract void _QuitUnityActivity();

        public abstract void _MainSceneStart();

        public abstract void _RefreshMoneyNumber(string moneyNumber);

        public abstract void _GoToSetting();

        /// <summary>
        /// AppUnityBridge._PlayVideo passes a PlayVideoInfo already serialized to JSON.
        /// </summary>
        public abstract void _PlayVideo(string from);

        /// <summary>
        /// For non-cash purchases AppUnityBridge passes empty productId and price, and publicKey is
        /// its PUBLIC_KEY constant.
        /// </summary>
        public abstract void _Purchase(string sku, string purchaseMethod, string productId, string price, string publicKey,
                                    bool checkOnly);

        public abstract void _CheckFBLogin();

        public abstract void _FBLogin();

        public abstract void _FetchUserPackage();

        public abstract void _OpenNativeAd(string key);

        public abstract void _CloseNaticeAd();

        public abstract void _TrackPurchaseDiamonds(double money, double diamonds, int source);

        public abstract void _TrackPurchaseItem(double money, string item, int quantity, double price, int source);

        public abstract void _TrackBuyGoods(string good_name, int quantity, double price);

        public abstract void _TrackCustomeEvent(string eventId, string key1, string value1);

        public abstract void _TrackCustomeEvent(string eventId, string key1, string value1, string key2, string value2);

        public abstract void _RemindChestFull(long time);

        public abstract void _CancelChestFullReminded();

        public abstract void _OnDonaldStart();

        /// <summary>
        /// Receives the int collect reward already converted to a decimal string.
        /// </summary>
        public abstract void _CheckShowBigWin(string collecReard);
    }
}
