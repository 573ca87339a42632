/*
 * Serializable special-offer data: type tags, a discount and a product id.
 */
using System;
using System.Collections.Generic;


namespace Entity.Special
{
	[System.Serializable]
	public class SpecialInfo
	{
		public List<string> Type ;
		public float Discount;
		public string ProductId ;
	}
}
