/*
 * Serializable product description: contents, purchase methods, text, and the sku FloatVideoBtn
 * puts into purchase requests.
 */
using System;
using System.Collections.Generic;

namespace Entity.Prop
{
	[System.Serializable]
	public class GameProduct
	{
		public List<ProductContent> content ;
		public List<ProductPurchase> purchase_methods ;
		public string desc ;
		public string name ;
		public string sku ;


	}
}
