/*
 * A special-offer dialog. For good users, Start parses the built-in offer JSON and looks up each
 * listed consumption by name among the operator's items. It fills that item's row, sums the prices
 * as the struck-through old price and shows the offer's discount price. Other users see fixed
 * prices. SpecialBuy sends a cash purchase, and on success the matched consumptions are applied
 * and the dialog closes.
 */
using UnityEngine;
using Entity;
using System.Collections.Generic;
using Entity.Game.Base;
using System;
using Util;
using Entity.Prop;
using Entity.Special;

namespace Dialog
{
	public class SpecialManager : BaseDialog
	{
		/// <summary>
		/// Parsed into SpecialInfo: a list of consumption names, the offer price and the store
		/// product id.
		/// </summary>
		string SpecialInfoJson = "{\n" +
		                         "    \"Type\":\n" +
		                         "    [\n" +
		                         "        \"Auto Collect\",\n" +
		                         "        \"2750 Diamonds\"\n" +
		                         "    ],\n" +
		                         "    \"Discount\": 4.99,\n" +
		                         "    \"ProductId\":\"ralvetix.games.a.donaldscoins_goodoffer2_4.99\"\n" +
		                         "}";

		SpecialInfo _specialInfo;

		public UIAtlas TabAtlas;

		public List<UILabel> SpecialCostList;

		[SerializeField]
		public List<SpecialValue>
			SpecialValueList;

		public UILabel BeforePrice;
		public UILabel NowPrice;

		List<BaseConsumption> SpecialConsumptions = new List<BaseConsumption> ();

		[HideInInspector]
		public PropInfo PropInfo;

		public VoidDelegate OnClose;

		// Use this for initialization
		void Start ()
		{
			_specialInfo = JsonUtility.FromJson<SpecialInfo> (SpecialInfoJson);

			float costBefore = 5.98f;
			float costNow = 3.99f;


			if (GameManager.Instance.isGoodUser()) {
				costBefore = 0f;
				// Rows are matched by position, so the i-th name fills SpecialValueList[i] and
				// SpecialCostList[i], and both lists need as many entries as there are names. A
				// name matching several items overwrites the row and adds each of their prices.
				for (int i = 0; i < _specialInfo.Type.Count; i++) {
					List<BaseConsumption> operatorStatusConsumptions = GameManager.Instance.OperatorStatus.Consumptions;
					foreach (BaseConsumption consumption in operatorStatusConsumptions) {
						if (consumption.consumptionName == _specialInfo.Type [i]) {
							SpecialValueList [i].Desc.text = consumption.name;
							SpecialValueList [i].Icon.atlas = TabAtlas;
							SpecialValueList [i].Icon.spriteName = consumption.iconSprite;
							SpecialCostList [i].text = "$" + consumption.price;
							costBefore += consumption.price;
							SpecialConsumptions.Add (consumption);
						}
					}
				}
				costNow = _specialInfo.Discount;
			} 

			// A float sum printed to seven digits as Unity's runtime does ($7.98, not $7.9799995).
			BeforePrice.text = "[s]  $" + costBefore.ToString ("G7") + "   [/s]";
			NowPrice.text = "$ " + costNow;
		}

		public void SpecialBuy ()
		{
			PurchaseInfo purchaseInfo = null;
			// The good-user purchase is check-only with an empty sku and the offer's product.
			// Other users buy PropInfo's sku and product, so PropInfo must be set for them.
			if (GameManager.Instance.IsGoodUser) {
				purchaseInfo = new PurchaseInfo () {
					sku = string.Empty,
					checkOnly = true,
					purchaseMethod = "cash",
					IapInfo = new IapInfo () {
						productId = _specialInfo.ProductId,
						price = _specialInfo.Discount
					}
				};
			} else {
				purchaseInfo = new PurchaseInfo () {
					sku = PropInfo.GameProduct.sku,
					purchaseMethod = "cash",
					IapInfo = new IapInfo () {
						productId = PropInfo.ProductId,
						price = PropInfo.price
					}
				};
			}

			AppUnityBridge.Instance._Purchase (purchaseInfo, delegate(bool status) {
				BuyResult (status);
			});

		}

		public void BuyResult (bool success)
		{
			if (success) {
				// Only the good-user path fills SpecialConsumptions. For other users a success
				// just tracks the purchase and closes.
				AppUnityBridge.Instance._TrackPurchaseItem (_specialInfo.Discount, "special", 1, 0, 1);
				foreach (BaseConsumption consumption in SpecialConsumptions) {
					consumption.Apply ();
				}
				closeDialog ();
			}
		}

		public void Refresh (GamePackage gamePackage)
		{
			// OnClose is called before closing, so the creator must set it first.
			OnClose ();
			closeDialog ();
		}

		[Serializable]
		public class SpecialValue
		{
			public UISprite Icon;
			public UILabel Desc;
		}

		public delegate void VoidDelegate ();
	}

}
