/*
 * Holds references to an achievement background and label; showAchievent tweens the background's
 * world x position to 500 over two seconds with DOTween, so repeated calls end at the same spot.
 */
using UnityEngine;
using DG.Tweening;

namespace FloatBtn
{
    public class FloatAchievement : MonoBehaviour
    {
        /// <summary>
        /// 提示数量
        /// </summary>
        public UILabel RemindLabel;
        public GameObject AchievementBg;
		public GameObject Achievement;


        #region Public Methods
        /// <summary>
        /// 打开动画
        /// </summary>
        public void showAchievent()
        {
			AchievementBg.transform.DOMoveX(500, 2);
        }
        #endregion

        #region Private Methods
        void OnEnable()
        {

        }
        #endregion
    }

}
