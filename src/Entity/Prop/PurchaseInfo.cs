namespace Entity.Prop
{
	public class PurchaseInfo
	{
		/// <summary>
		/// 购买方式参数 METHOD_VIDEO METHOD_COIN METHOD_CASH
		/// </summary>
		public const  string METHOD_VIDEO = "video";
		/// <summary>
		/// The purchase method must be one of these three values.
		/// </summary>
		public const  string METHOD_COIN = "coin";
		public const  string METHOD_CASH = "cash";

		public string sku ;
		public string purchaseMethod;

		//查询是否可购买 
		public bool checkOnly = false;

		//Iap信息
		public IapInfo IapInfo ;
	}
}
