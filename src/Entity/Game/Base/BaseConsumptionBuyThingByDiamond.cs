/*
 * Diamond purchases go through a confirm dialog. Read2Buy opens it and returns false, so Purchase
 * never buys directly. The confirm callback calls Buy when enough diamonds are held. Otherwise it
 * opens the not-enough-funds dialog, where picking a pack starts a cash purchase of diamonds.
 */
using UnityEngine;
using Dialog;
using Util;
using Entity.Game.Prop;
using Entity.Prop;

namespace Entity.Game.Base
{
	public abstract class BaseConsumptionBuyThingByDiamond : BaseConsumption
	{
		protected override bool Read2Buy (BaseConsumption.BuyResult buyResult)
		{
			GameObject prefab = Resources.Load<GameObject> ("Prefabs/BuyConfirmDialog");
			prefab = Instantiate (prefab, GameObject.Find ("DonaldPanel").transform, false);
			BuyConfirmDialog confirmDialog = prefab.GetComponent<BuyConfirmDialog> ();
			confirmDialog.BuyDesc = "Buy and use [acff30]" + this.consumptionName + "[-] for " + this.price + "` ?";
			confirmDialog.OnConfirm = delegate {
				// This runs first on both branches, so the confirm dialog always closes after one
				// click, before a not-enough-funds dialog sets the current panel.
				confirmDialog.closeDialog ();
				// The price is cast to int for the diamond check, so a price of 9.9 checks for 9.
				if (GameManager.Instance.HasEnoughDiamond ((int)price)) {
					AppUnityBridge.Instance._TrackBuyGoods(name,1,price);
					Buy (buyResult);
				} else {
					GameObject notEnoughFundsDialog = Resources.Load<GameObject> ("Prefabs/NotEnoughFundsDialog");
					notEnoughFundsDialog = Instantiate (notEnoughFundsDialog, GameObject.Find ("DonaldPanel").transform, false);
					notEnoughFundsDialog.GetComponent<NotEnoughFundsDialog>().Price = (float)price;
					notEnoughFundsDialog.GetComponent<NotEnoughFundsDialog>().OnItemClick = delegate(Entity.Game.Prop.BuyDiamond consumption) {
						PurchaseInfo purchaseInfo = new PurchaseInfo(){
							sku = string.Empty,
							purchaseMethod = "cash",
							checkOnly = true,
							IapInfo = new IapInfo(){
								productId = consumption.ProductId,
								price = consumption.price
							}
						};
						// On success the pack is tracked and applied, and then the funds dialog
						// closes. The item first asked for is not bought here, so it needs a new
						// confirm.
						AppUnityBridge.Instance._Purchase(purchaseInfo,delegate(bool status) {
							if(status){
								AppUnityBridge.Instance._TrackPurchaseDiamonds(consumption.price,consumption.DiamondAmount,1);
								consumption.Apply();
								notEnoughFundsDialog.GetComponent<NotEnoughFundsDialog>().closeDialog();
							}});
					};

				}
			};
			// Returning false stops Purchase from calling Buy, so buying happens only through the
			// confirm callback.
			return false;
		}


		public void Test ()
		{
			Debug.Log ("Test");
		}
		
	}

}
