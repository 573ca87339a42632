/*
 * Serializable refresh data for extra coins: speed, start and end times, click count and amount.
 * Reset sets all five fields to zero.
 */
using UnityEngine;
using Util;

namespace Entity.Game
{
	[System.Serializable]
	public class MinerGameRefreshInfo
	{
		public float extra_coin_speed;
		public  long start_time;
		public long end_time;
		public int click_count;
		public float extra_coins;

		public void Reset ()
		{
			extra_coin_speed = 0;
			start_time = 0;
			end_time = 0;
			click_count = 0;
			extra_coins = 0;
		}
	}
}
