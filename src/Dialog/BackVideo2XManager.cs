/*
 * A welcome-back dialog shows offline time and earnings, offers a video to double them, and keeps
 * a native ad open for good users. The caller sets OfflineTimeStr and Number before Start, and
 * playResult credits the coins when the video reports success.
 */
using UnityEngine;
using Util;
using Entity;
using Libs;

namespace Dialog
{
	public class BackVideo2XManager : MonoBehaviour,BaseVideo2XDialog
	{
		public UILabel OfflineTime;
		public UILabel OfflineReward;
		public UILabel EarnCoins;

		[HideInInspector]
		public string OfflineTimeStr;
		[HideInInspector]
		public Libs.MoneyNumber.MoneyNumber Number;



		void Start ()
		{
			// The labels keep their prefab text unless both values were set.
			if (OfflineTimeStr != null && Number != null) {
				OfflineTime.text = "You were offline for " + OfflineTimeStr;
				OfflineReward.text = "You earned " + Number + " coins";
				EarnCoins.text = Number * 2 + " coins";
			}

			if (GameManager.Instance.isGoodUser()) {
				AppUnityBridge.Instance._OpenNativeAd ("offline_to_online");
			}
		}

		public void closeDialog ()
		{
			if (GameManager.Instance.isGoodUser()) {
				AppUnityBridge.Instance._CloseNaticeAd ();
			}
			Destroy (this.gameObject);
		}

		public void playVideo ()
		{
			// The dialog closes as soon as the video is requested, so the credit arrives through
			// playResult, not here.
			AppUnityBridge.Instance._PlayVideo (new PlayVideoInfo (
				PlayVideoFrom.CombackDouble, Number.realNumber));
			closeDialog ();
		}

		public void playResult (string success)
		{
			// Only the exact string "true" counts as success.
			if ("true".Equals (success)) {
				GameManager.Instance.OperatorStatus.AddBoxCoins (Number);
				Debug.Log ("unity video result");
			}
		}
	}

}
