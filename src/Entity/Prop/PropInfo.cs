using System;

namespace Entity.Prop
{
	[System.Serializable]
	public class PropInfo
	{
		/// <summary>
		/// Iap对应的ProductID
		/// </summary>
		public string ProductId ;
	
		/// <summary>
		/// 产品配置参数
		/// </summary>
		public GameProduct  GameProduct;


		/// <summary>
		/// 初始价格
		/// </summary>
		public float price ;

		/// <summary>
		/// Unity's JSON parser fills these public fields by name.
		/// </summary>
		public string place ;
	}
}
