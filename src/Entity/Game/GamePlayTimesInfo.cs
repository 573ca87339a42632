/*
 * Available and maximum play counts; [Serializable] with public fields lets JsonUtility.FromJson
 * fill it.
 */
using System;

namespace Entity.Game {
    [Serializable]
    public class GamePlayTimesInfo{
        public int availableTimes;
        public int maxTimes;

        public GamePlayTimesInfo(int availableTimes,int maxTimes){
            this.availableTimes = availableTimes;
            this.maxTimes = maxTimes;
        }
    }
}
