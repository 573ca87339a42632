/*
 * This dialog shows the coins just collected and offers a video to double them, with a native ad
 * for good users while it is open. Closing, directly or after requesting the video, plays the
 * collect animation, tells the data center to collect, and destroys the dialog. A successful video
 * result animates again and adds Number as extra money.
 */
using UnityEngine;
using Module;
using Util;
using Entity;
using Libs;


public class Video2XManager : MonoBehaviour,Dialog.BaseVideo2XDialog
{
	public UILabel CollectReward;
	public UILabel EarnCoins;

	[HideInInspector]
	public Libs.MoneyNumber.MoneyNumber Number;

	[HideInInspector]
	public CollectGold CollectGold;


	// Use this for initialization
	void Start ()
	{

		// The creator sets Number; without it the labels keep their prefab text.
		if (Number != null) {
			CollectReward.text = "“You have got " + Number + " coins!”";
			EarnCoins.text = Number * 2 + " coins";
		}
		if(GameManager.Instance.isGoodUser()){
			AppUnityBridge.Instance._OpenNativeAd("collect_ad");
		}
	}

	public void closeDialog ()
	{
		if(GameManager.Instance.isGoodUser()){
			AppUnityBridge.Instance._CloseNaticeAd();
		}

		CollectGold.StartCollectAnimation (Number);
		MinerGameDataCenter.Instance._CollectMiner (null);
		Destroy (this.gameObject);
	}

	public void playVideo ()
	{
		AppUnityBridge.Instance._PlayVideo (new PlayVideoInfo (
			PlayVideoFrom.CollectDouble, Number.realNumber));
		closeDialog ();
	}

	public void playResult (string success)
	{
		// Only the exact string "true" counts as success.
		if ("true".Equals (success)) {
			if(GameManager.Instance.isGoodUser()){
				AppUnityBridge.Instance._CloseNaticeAd();
			}
			CollectGold.StartCollectAnimation (Number);
			GameManager.Instance.AddExtraMoney (Number);
			Debug.Log ("unity video result");
		}
	}
}
