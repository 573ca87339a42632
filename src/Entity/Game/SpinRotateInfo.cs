/*
 * Spin angle and duration, filled from JSON by JsonUtility.
 */
using System;

namespace Entity.Game
{
	[Serializable]
	public class SpinRotateInfo
	{
		public SpinRotateInfo (int rotate, int duration)
		{
			this.rotate = rotate;
			this.duration = duration;
		}

		public int rotate;

		public int duration;
	}
}
