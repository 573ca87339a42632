/*
 * Forwards each platform call to one Java object on Android. Each override calls a Java method by
 * name, and some of those names differ from the C# names. Structured info is passed as a
 * JsonUtility JSON string, and all other values are passed directly as arguments.
 */
using UnityEngine;
using Entity.Game;

namespace Util
{
	public class AndroidHelper : PlatformHelper
	{
		/// <summary>
		/// The Java object is created as the helper is constructed, so the named Java class must be
		/// loadable at that point.
		/// </summary>
		private AndroidJavaObject _javaObject = new AndroidJavaObject("com.calvetor.donaldcoins.util.AppUnityBridge");

		public override void _Init()
		{
			_javaObject.Call("init");
		}

        public override void _FetchPropList()
        {
            _javaObject.Call("fetchPropList");
        }

		/// <summary>
		/// 刷新mine game机器状态
		/// </summary>
		public override void _RefreshMinerStatus(MinerGameRefreshInfo minerGameRefreshInfo)
		{
			// The info object is sent as a JSON string, so the Java side receives a string and not
			// a typed object.
			_javaObject.Call ("refreshMinerStatus", JsonUtility.ToJson(minerGameRefreshInfo));
		}

		/// <summary>
		/// 获得当前的挖矿信息
		/// </summary>
		public override void _GetMinerStatus()
		{
			_javaObject.Call ("getMinerStatus");
		}

		/// <summary>
		/// 点击了挖矿机
		/// </summary>
		public override void _CollectMiner(MinerGameCollectInfo minerGameCollectInfo)
		{
			_javaObject.Call ("collectMiner",JsonUtility.ToJson(minerGameCollectInfo));
		}

        public override void _StartBtnClick()
        {
            // The Java name differs from the C# one, so searching the Java side needs the string
            // used here.
            _javaObject.Call("doGameStartClick");
        }

        public override void _GameEnd()
        {
            _javaObject.Call("onGameEnd");
        }

        public override void _OnSceneLoaded()
		{
            _javaObject.Call("onSceneLoaded");
        }

		public override void _UILoaded()
        {
            _javaObject.Call("uiLoaded");
        }
        
        public override void _QuitUnityActivity()
        {
			_javaObject.Call("quitUnityActivity");
        }

		public override void _MainSceneStart()
		{
			_javaObject.Call("onMainSceneStart");
		}

		public override void _RefreshMoneyNumber(string moneyNumber)
		{
			_javaObject.Call("onMoneyChanged", moneyNumber);
		}

		public override void _GoToSetting()
		{
			_javaObject.Call("goToSetting");
		}

		public override void _PlayVideo(string from)
		{
			_javaObject.Call("playVideo", from);
		}

		public override void _Purchase(string sku, string purchaseMethod, string productId, string price, string publicKey, bool checkOnly)
		{
			// The six arguments are passed in this order. The Java method must take the same order
			// and types, ending with a boolean.
			_javaObject.Call("purchase", sku, purchaseMethod, productId, price, publicKey, checkOnly);
		}

		public override void _CheckFBLogin()
		{
			_javaObject.Call("checkFBLogin");
		}

		public override void _FBLogin()
		{
			_javaObject.Call("fBLogin");
		}

		public override void _FetchUserPackage()
		{
			_javaObject.Call("fetchUserPackage");
		}

		public override void _OpenNativeAd(string key)
		{
			_javaObject.Call("openNativeAd", key);
		}

		public override void _CloseNaticeAd()
		{
			_javaObject.Call("closeNaticeAd");
		}

		public override void _TrackPurchaseDiamonds(double money, double diamonds, int source)
		{
			// The doubles and the int are passed to Java as primitive arguments. The Java
			// signature must use matching types.
			_javaObject.Call("onTrackPurchaseDiamonds", money, diamonds, source);
		}

		public override void _TrackPurchaseItem(double money,string item, int quantity, double price, int source)
		{
			_javaObject.Call ("onTrackPurchaseItem", money, item, quantity, price, source);
		}

		public override void _TrackBuyGoods(string good_name, int quantity, double price)
		{
			_javaObject.Call ("onTrackBuyGoods", good_name, quantity, price);
		}

		public override void _TrackCustomeEvent(string eventId, string key1, string value1)
		{
			// Both _TrackCustomeEvent overloads call the same Java name and differ only in
			// argument count. The Java side therefore needs a three-string and a five-string
			// method.
			_javaObject.Call ("onTrackCustomEvent", eventId, key1, value1);
		}

		public override void _TrackCustomeEvent(string eventId, string key1, string value1, string key2, string value2)
		{
			_javaObject.Call ("onTrackCustomEvent", eventId, key1, value1, key2, value2);
		}

		public override void _RemindChestFull(long time)
		{
			// The time is passed as a long, so the Java parameter must be a long as well.
			_javaObject.Call ("remindChestFull", time);
		}

		public override void _CancelChestFullReminded()
		{
			// The Java method is named cancelChestFullReminder, which differs from the C# method
			// name.
			_javaObject.Call ("cancelChestFullReminder");
		}
        public override void _OnDonaldStart()
        {
            _javaObject.Call("onDonaldStart");
        }

        public override void _CheckShowBigWin(string collecReard)
        {
            // The reward string is forwarded unchanged.
            _javaObject.Call("checkShowBigWin", collecReard);
        }
	}
}
