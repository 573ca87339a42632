/*
 * Plays a sprite animation by setting the UISprite's name to PrefixName plus a frame number every
 * TickTime seconds.
 */
using UnityEngine;

namespace Module
{
    public class SequenceFrame : MonoBehaviour
    {
        [Range(0, 0.1f)]public float TickTime;
        public string PrefixName;
        private float _totalTime;
        private uint _mSpritePosition;
        private int _maxCount;
        private UISprite _mSpriteScript;

        private void Start()
        {
            _mSpriteScript = transform.GetComponent<UISprite>();
            // The frame count is the number of sprites in the whole atlas; with prefix "run" and 4
            // sprites, the names run0 to run3 repeat.
            _maxCount = _mSpriteScript.atlas.spriteList.Count;
        }

        private void Update()
        {
            _totalTime += Time.deltaTime;
            if (_totalTime > TickTime)
            {
                if (_mSpritePosition >= _maxCount)
                {
                    _mSpritePosition = 0;
                }

                _mSpriteScript.spriteName = PrefixName + _mSpritePosition;
                _mSpritePosition++;

                _totalTime = 0;
            }
        }
    }
}
