/*
 * Serializable entry naming a property and how long it lasts.
 */
using System;

namespace Entity.Prop
{
	
	[System.Serializable]
	public class ProductContent 
	{
		public string property_id;
		/// <summary>
		/// 持续时间(秒）
		/// </summary>
		public long duration_time;
	}
}
