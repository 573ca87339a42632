using System;
using UnityEngine;

public class FloatVideoBtn : FloatBtn.BaseFloatBtn , Module.IMoneyProp
{
	public Entity.Prop.PropInfo PropInfo ;


	void Awake(){
		//初始化 
		FreeDesc = "+2/sec";

		// Added in Awake so it is there before any click.
		this.gameObject.AddComponent<Sample.VideoManager>();
	}

	protected override void onFloatBtnClick (GameObject go)
	{
		Util.AppUnityBridge.Instance._TrackCustomeEvent ("donald", 
			GameManager.Instance.isGoodUser()? "good_click":"money_click",
			"float_video");
		

		//非好人用户 直接invoke 方法
		if (GameManager.Instance.IsGoodUser) {
			ShowDoubleDialog ();
		} else {
			Util.AppUnityBridge.Instance._PlayVideo (new Entity.PlayVideoInfo (Entity.PlayVideoFrom.FloatVideoDouble, 0));
		}
	}
		
	//弹出倍数框 
	public void ShowDoubleDialog(){
		GameObject thisObj = Resources.Load<GameObject> ("Prefabs/DoublePanel");
		GameObject clone = Instantiate (thisObj, GameObject.Find ("DonaldPanel").transform, false) as GameObject;
		Dialog.DoubleCashDialog dialog = clone.GetComponent <Dialog.DoubleCashDialog> ();

		// A running timer gives the MoreCash dialog, otherwise DoubleCash.
		if (_lastTime > 0) {
			dialog.currentType = Dialog.DoubleCashDialog.DoubleType.MoreCash;
			dialog.FloatBtn = this;
		}else{
			dialog.currentType = Dialog.DoubleCashDialog.DoubleType.DoubleCash;
			dialog.FloatBtn = this;
		}
	}

	public void playResult(string success){  

		// Only the exact string "true" counts as success.
		if ("true".Equals (success)) {
			//领取完成之后 
			//判断是否是好人用户 如果不是， 重新调买成功回调
			if (!GameManager.Instance.IsGoodUser) {
			
				Entity.Prop.PurchaseInfo p = new Entity.Prop.PurchaseInfo();
				p.purchaseMethod = Entity.Prop.PurchaseInfo.METHOD_VIDEO;
				p.sku = PropInfo.GameProduct.sku;
				Util.AppUnityBridge.Instance._Purchase (p, null);
			}else{
				// Before refreshCount sets _lastTime: a running boost is extended (1), a new one doubles (2).
				GameManager.Instance.OperatorStatus.ChangeIdleMultipler (_lastTime > 0 ? 1 : 2);
				//设置倒计时 
				refreshCount (this.GetLeftTime () + 4 * 60 * 60 <= GameManager.Instance.DonaldConfig.video_accelerate_time_limit * 60 * 60 ? this.GetLeftTime () + 4 * 60 * 60 : GameManager.Instance.DonaldConfig.video_accelerate_time_limit * 60 * 60);
				//好人用户 弹窗
				ShowDoubleDialog ();
			}

		
		}
	}

	public void Refresh (Entity.Prop.GamePackage gamePackage)
	{
		//设置倒计时 
		if (gamePackage.remain_time > 0) {
			isFree = false;
			// Milliseconds to seconds, e.g. 90,000 ms gives 90 s.
			refreshCount (gamePackage.remain_time / 1000);
			_FloatBtn.GetComponent<UIButton> ().isEnabled = false;
		} else {
			isFree = true;
			_FloatBtn.GetComponent<UIButton> ().isEnabled = true;
		}
	}


	public Entity.Prop.GameProduct GetGameProduct ()
	{
		return PropInfo.GameProduct;
	}

	protected override void CountResume ()
	{
		// A boost resumed after a restart doubles the idle speed again, which is not saved.
		GameManager.Instance.OperatorStatus.ChangeIdleMultipler (2);
	}

	protected override void CountFinishDown ()
	{
		// Runs when the timer ends and halves the idle multiplier a good user's boost doubled
		// (a money user's countdown comes from the host and doubled nothing).
		if (GameManager.Instance.IsGoodUser) {
			GameManager.Instance.OperatorStatus.ChangeIdleMultipler (0.5f);
		}
	}
}
