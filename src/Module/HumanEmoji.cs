/*
 * Swaps the face sprite each frame between two expressions, using the tap speed that HammerHand
 * writes to MinerGameDataCenter.
 */
using UnityEngine;

namespace Module
{
    public class HumanEmoji : MonoBehaviour
    {
        public enum State
        {
            Normal = 0,
            Click = 1
        }

        private State HumanState = State.Normal;
        private UISprite _emoji;


        // Start is called before the first frame update
        void Start()
        {
            _emoji = transform.GetComponent<UISprite>();
        }
        
        // Update is called once per frame
        void Update()
        {
            // TapRotationalSpeed sits at 1 when no tap burst is running and rises toward 3 with
            // faster tapping, so any burst shows the second expression.
            HumanState = MinerGameDataCenter.Instance.TapRotationalSpeed > 1 ? State.Click : State.Normal;
            switch (HumanState)
            {
                case State.Normal:
                    _emoji.spriteName = "Makemore_Img_Expression1";
                    break;
                case State.Click:
                    _emoji.spriteName = "Makemore_Img_Expression2";
                    break;
            }
        }
    }
}
