/*
 * Cycles a UISprite through sprites named prefixName plus 1 to _maxCount, one frame per m_TickTime
 * seconds of summed frame time, with an extra delayTime pause once per cycle; OnDroppedDown
 * destroys the whole GameObject.
 */
using UnityEngine;

public class ButtonSequenceFrame : MonoBehaviour {

    public float m_TickTime; // 每一帧切换的间隔时间
    public string prefixName;
    public float delayTime;

    private float delayTimeCopy;
    private float tickTimeCopy;
    public string[] _mStrSpriteName;
    public uint _spritePos;
    public int _maxCount;
    public UISprite _mSpriteScript;


    void Start () {
        _mSpriteScript = this.transform.GetComponent<UISprite>();
        tickTimeCopy = m_TickTime;
        delayTimeCopy = delayTime;
    }

	void Update () {
	    // Extra pause before frame _maxCount-1: with _maxCount 3 it shows 1, waits delayTime plus
	    // m_TickTime, shows 2, then 3, and _spritePos 4 wraps back to 1.
	    if(_spritePos == _maxCount-1 && Time.deltaTime<delayTimeCopy)
        {
            delayTimeCopy -= Time.deltaTime;
        }
        else
        {
            if (Time.deltaTime < tickTimeCopy)
            {
                tickTimeCopy -= Time.deltaTime;
            }
            else
            {
                if (_spritePos > _maxCount)
                {
                    _spritePos = 1;
                }
                _mSpriteScript.spriteName = prefixName + _spritePos;
                tickTimeCopy = m_TickTime;
                delayTimeCopy = delayTime;
                _spritePos++;
            }
        }
    }

    public virtual void OnDroppedDown()
    {
        Destroy(this.gameObject);
    }
}
