/*
 * This video-offer dialog has two looks, chosen once at Start by currentType. The double-cash view
 * is static. The more-cash view also hooks the float button's cool-down callback to update a
 * countdown label and a progress bar. The watch button requests a video and closes the dialog.
 */
using UnityEngine;
using Entity;
using Libs.MoneyNumber;
using Util;
using Module;

namespace Dialog
{
	public class DoubleCashDialog : BaseDialog
	{
		public GameObject DoubleCash;
		public GameObject MoreCash;

		public UISprite Bg;
		public UILabel WatchDesc;
		public UILabel BtnText;

		public UIProgressBar MoreCashProgress;
		public UILabel MoreCashCoolDown;

		[HideInInspector]
		public DoubleType currentType = DoubleType.DoubleCash;

		[HideInInspector]
		public FloatBtn.BaseFloatBtn FloatBtn;

		// Use this for initialization
		void Start ()
		{
			ChangeDoubleType ();
		}

		public enum DoubleType
		{
			DoubleCash,MoreCash
		}

		void ChangeDoubleType ()
		{
			if (currentType == DoubleType.DoubleCash) {
				DoubleCash.SetActive (true);
				MoreCash.SetActive (false);
				Bg.spriteName = "double_cash_bg";
				WatchDesc.text = "Watch a video and get:";
				BtnText.text = "Watch";

			} else {
				DoubleCash.SetActive (false);
				MoreCash.SetActive (true);
				Bg.spriteName = "more_cash_bg";
				WatchDesc.text = "Watch another video";
				BtnText.text = "Watch More";

				FloatBtn.FloatCoolDownCount = delegate(string time) {
					MoreCashCoolDown.text = time;
					// The bar shows the time left against the next multiple of 14400 above it. A
					// left time of 5000 gives 5000/14400, about 0.35, and 20000 gives 20000/28800.
					MoreCashProgress.value = (float)FloatBtn.GetLeftTime () / ((FloatBtn.GetLeftTime () / 14400L + 1L) * 14400);
				};

			}
		}

		public void WatchBtnClick ()
		{
			AppUnityBridge.Instance._PlayVideo (new PlayVideoInfo (
				PlayVideoFrom.FloatVideoDouble, 0));
			closeDialog ();
		}

		void OnDestroy ()
		{
			// Clears the hook so the float button stops writing into this dialog's labels once it
			// is gone.
			FloatBtn.FloatCoolDownCount = null;
		}
	}

}
