/*
 * Carries a video request's source and reward amount; FloatVideoBtn hands one to the bridge's
 * _PlayVideo call.
 */
using System;
using UnityEngine;

namespace Entity
{
	[System.Serializable]
	public class PlayVideoInfo
	{
		public PlayVideoFrom playVideoFrom ;
		public double rewardNumber ;

		public PlayVideoInfo (PlayVideoFrom playVideoFrom,double rewardNumber){ 
			this.playVideoFrom = playVideoFrom;
			this.rewardNumber = rewardNumber;
		}	

	}
}
