/*
 * When diamonds run short, this dialog offers two diamond packs bought with real money. Start
 * gathers the operator's dollar-priced consume items and sorts them by diamond amount. It keeps
 * the first pack whose amount covers Price, plus the next larger pack. Awake wires the two buttons
 * so each passes its pick to OnItemClick, whose handler makes the purchase.
 */
using UnityEngine;
using Entity;
using System.Collections.Generic;
using Entity.Game.Prop;
using System;
using Entity.Game.Base;
using Util;
using Entity.Prop;

namespace Dialog
{
	public class NotEnoughFundsDialog : BaseDialog
	{
		public GameObject Just;
		public GameObject Best;
		[SerializeField]
		public List<BuyItem>
			BuyItems;


		public VoidDelegate OnItemClick;

		[HideInInspector]
		public float Price;


	
		/// <summary>
		/// Holds the chosen packs, smaller first. Index 0 feeds the Just button and index 1 feeds
		/// the Best button.
		/// </summary>
		List<BuyDiamond> _baseConsumptions;

		[Serializable]
		public class BuyItem
		{
			public UISprite Icon;
			public UILabel Count;
			public UILabel Price;


		}

		public delegate void VoidDelegate (BuyDiamond baseConsumption);

		new void Awake ()
		{
			base.Awake ();
			Just.GetComponent<UIEventListener> ().onClick = delegate(GameObject go) {
				if (OnItemClick != null) {
					OnItemClick (_baseConsumptions [0]);
				}
			};
			Best.GetComponent<UIEventListener> ().onClick = delegate(GameObject go) {
				if (OnItemClick != null) {
					OnItemClick (_baseConsumptions [1]);
				}
				
			};
		}

		// Use this for initialization
		void Start ()
		{
			_baseConsumptions = new List<BuyDiamond> ();

			List<BuyDiamond> operatorStatusConsumptions = new List<BuyDiamond> ();

			// The cast assumes every dollar-priced consume item is a BuyDiamond.
			GameManager.Instance.OperatorStatus.Consumptions.ForEach (delegate(BaseConsumption consumption) {
				if (consumption.purchaseMethod == BaseConsumption.PurchaseMethod.Dollar) {
					if (consumption.activeType == BaseConsumption.ActiveType.Consume) {
						operatorStatusConsumptions.Add ((BuyDiamond)consumption);

					}

				}
			});
			operatorStatusConsumptions.Sort (delegate(BuyDiamond a, BuyDiamond b) {
				return a.DiamondAmount.CompareTo (b.DiamondAmount);
			});
			// The loop stops one before the end, so a match always has a larger neighbour. For
			// example, amounts 100, 500 and 1200 with Price 300 pick 500 and 1200. If no pack but
			// the last covers Price, nothing is chosen and the labels keep their prefab text.
			for (int index = 0; index < operatorStatusConsumptions.Count - 1; index++) {
				if (Price <= operatorStatusConsumptions [index].DiamondAmount) {
					_baseConsumptions.Add (operatorStatusConsumptions [index]);
					_baseConsumptions.Add (operatorStatusConsumptions [index + 1]);
					break;
				}
			}
			
			// Rows are filled by position, so BuyItems needs at least two entries.
			for (int i = 0; i < _baseConsumptions.Count; i++) {
				BuyItems [i].Icon.spriteName = _baseConsumptions [i].iconSprite;
				BuyItems [i].Price.text = "$" + _baseConsumptions [i].price;
				BuyItems [i].Count.text = _baseConsumptions [i].DiamondAmount + " Diamonds";
			}
		}
	}
}
