/*
 * Holds one timestamp, set through the constructor, for a float spin cool-down.
 */
using UnityEngine;

namespace Entity.Game
{
	public class FloatSpinCoolDownTime
	{
		public long LastTime;

		public FloatSpinCoolDownTime (long lastTime)
		{
			this.LastTime = lastTime;
		}
	}



}
