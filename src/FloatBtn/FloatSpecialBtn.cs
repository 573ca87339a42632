/*
 * Special-offer floating button built on BaseFloatBtn. A click logs an event and opens the special
 * panel under DonaldPanel; Refresh turns a package's remaining milliseconds into the base
 * countdown. When the user is not a good user, the opened panel's manager is kept so later Refresh
 * calls update it until the panel reports closing.
 */
using UnityEngine;
using Entity.Prop;

namespace FloatBtn
{
	public class FloatSpecialBtn : BaseFloatBtn,Module.IMoneyProp
    {
		[HideInInspector]
		public PropInfo PropInfo;
		/// <summary>
		/// Set only while a panel opened by a non-good user is open; its OnClose callback clears
		/// it.
		/// </summary>
		Dialog.SpecialManager _specialManager;

		void Awake(){
			//初始化 
			FreeDesc = "Special";
		}

		protected override void onFloatBtnClick (GameObject go)
        {
			Util.AppUnityBridge.Instance._TrackCustomeEvent ("donald", GameManager.Instance.isGoodUser()?
				"good_click":"money_click"
				, "float_special");
			
			GameObject thisObj = Resources.Load <GameObject> ("Prefabs/SpecialPanel");
			GameObject clone = Instantiate (thisObj, GameObject.Find ("DonaldPanel").transform, false) as GameObject;
			//只有好人用户没有购买过的情况下才有倒计时
			if (!GameManager.Instance.isGoodUser()) {
				_specialManager = clone.GetComponent<Dialog.SpecialManager> ();
				_specialManager.PropInfo = PropInfo;
				_specialManager.OnClose = () => {
					//delegate close
					_specialManager = null;
				};
			}
        }

		public void Refresh (GamePackage gamePackage)
		{
			Debug.Log ("Special ;" +  JsonUtility.ToJson(gamePackage));

			if (gamePackage == null) {
				return;
			}

			//Refresh Current Panel
			if(_specialManager != null){
				Debug.Log("_specialManager refresh");
				_specialManager.Refresh (gamePackage);
			}

			if (gamePackage.remain_time > 0) {
				isFree = false;
				// remain_time is in milliseconds: 90000 becomes refreshCount(90), a 90-second
				// countdown.
				refreshCount (gamePackage.remain_time / 1000);
			} else {
				isFree = true;
				refreshCount (0);
			}
		}

		public GameProduct GetGameProduct ()
		{
			return PropInfo.GameProduct;
		}
    }
}
