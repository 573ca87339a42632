/*
 * Plain holder of a product id and a price, not marked Serializable.
 */
namespace Entity.Prop
{
	public class IapInfo
	{
		public string productId ;
		public float price;
	}
}
