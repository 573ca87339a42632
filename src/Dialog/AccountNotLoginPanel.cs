/*
 * Shows a fixed reward label and starts the social login through the app bridge when clicked.
 */
using UnityEngine;
using Util;

namespace Dialog
{
	public class AccountNotLoginPanel : BaseDialog
	{
		public UILabel Reward;

		// Use this for initialization
		void Start ()
		{
			Reward.text = "Reward: " + 50 + " `";
		}

		public void FBLogin ()
		{
			AppUnityBridge.Instance._FBLogin ();
		}
	}

}
