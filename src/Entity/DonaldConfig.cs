/*
 * A serializable pair of integer settings with field defaults.
 */
using UnityEngine;

namespace Entity
{
	[System.Serializable]
	public class DonaldConfig
	{
		public int collect_video_interval =  5;
		public int video_accelerate_time_limit =  48;
	}
}
