/*
 * Plain holder of miner speeds as floats and of box capacity and box coins as ints.
 */
using UnityEngine;

namespace Entity.Game
{
	public class MoneyUserMinerStatus
	{
		public float production_speed;
		public float extra_coin_speed;
		public int box_capacity;
		public int current_box_coins;
	}
}
