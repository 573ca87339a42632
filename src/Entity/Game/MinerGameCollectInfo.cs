/*
 * Serializable pair of floats: an expected reward and a production speed.
 */
using UnityEngine;
using System;
using Util;
using Dialog;

namespace Entity.Game
{
	[Serializable]
	public class MinerGameCollectInfo
	{
		public float expect_reward;
		public float production_speed;
	}
}
