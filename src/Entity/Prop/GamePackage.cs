/*
 * Serializable package state; FloatSpecialBtn and FloatVideoBtn read remain_time as milliseconds.
 */
using System;

namespace Entity.Prop
{
	[System.Serializable]
	public class GamePackage
	{
		public string property_id;
		public string apply_type;
		public int item_count;
		public long expired_timestamp;
		public long remain_time;
	}

}
