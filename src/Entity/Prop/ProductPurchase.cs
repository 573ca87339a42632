/*
 * Serializable pair of a purchase method and its price, kept as text.
 */
using System;

namespace Entity.Prop
{
	[System.Serializable]
	public class ProductPurchase
	{
		public string method;
		public string price;
	}
}
