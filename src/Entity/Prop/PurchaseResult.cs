/*
 * Serializable outcome of a purchase: the product id and whether it succeeded.
 */
using System;

namespace Entity.Prop
{
	[System.Serializable]
	public class PurchaseResult
	{
		public string product_id;
		public bool result;
	}
}
