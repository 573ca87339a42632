/*
 * Serializable miner game status: a diamond count plus money values for speeds, box capacity, box
 * coins, current money and offline speed. Production speed starts at 1. Container reads
 * CurrentMoney as the balance.
 */
using System;
using Libs.MoneyNumber;

namespace Entity.Game
{
	[Serializable]
	public class MinerGameStatus
	{
		public int diamondNumber;
		public MoneyNumber production_speed = new MoneyNumber (1);
		public MoneyNumber extra_coin_speed = new MoneyNumber ();
		public MoneyNumber box_capacity = new MoneyNumber ();
		public MoneyNumber current_box_coins = new MoneyNumber ();
		public MoneyNumber CurrentMoney = new MoneyNumber ();
		public MoneyNumber OfflineProductionSpeed = new MoneyNumber ();
	}
}
