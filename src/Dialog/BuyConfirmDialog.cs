/*
 * Shows the caller's BuyDesc and runs OnConfirm, if set, on the confirm click. Closing is left to
 * the callback or to Escape.
 */
using UnityEngine;

namespace Dialog
{
	public class BuyConfirmDialog : BaseDialog
	{
		public UILabel BuyDetail;

		[HideInInspector]
		public string BuyDesc;

		public VoidDelegate OnConfirm;

		// Use this for initialization
		void Start ()
		{
			BuyDetail.text = BuyDesc;
		}

		public void ConfirmClick ()
		{
			if (OnConfirm != null) {
				OnConfirm ();
			}
		}

		public delegate void VoidDelegate ();

	}

}
