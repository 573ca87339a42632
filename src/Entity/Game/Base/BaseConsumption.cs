/*
 * Base for purchasable consumption assets: each carries display data, a payment method, an active
 * type and a price. Purchase asks the subclass's Read2Buy first and calls Buy only when it returns
 * true. A subclass that returns false must call Buy itself later.
 */
using UnityEngine;
using Entity.Game.Prop;
using Util;
using Dialog;

namespace Entity.Game.Base
{
	public abstract class BaseConsumption : ScriptableObject, Idleable
	{
		public delegate void BuyResult (bool isSuccess);
		public string consumptionName;
		public string iconSprite;
		public string desc;
		public ActiveType activeType;
		public PurchaseMethod purchaseMethod;

		public string ProductId;

		public float price;

		public int order = 0;

		abstract protected bool Read2Buy (BuyResult buyResult);

		abstract protected void Buy (BuyResult buyResult);

		abstract public void Apply ();


		public void Purchase (BuyResult buyResult)
		{
			if (Read2Buy (buyResult)) {
				Buy (buyResult);
			}
		}


		public virtual void Load ()
		{

		}

		public virtual void Save ()
		{
		}

		public void CountSupportSkipLevel ()
		{
		}

		public enum PurchaseMethod
		{
			Coins,Dollar,Diamond
		}

		public enum ActiveType
		{
			Consume,Hold
		}
			
			
	}
}
