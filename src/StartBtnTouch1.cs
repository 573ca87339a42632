/*
 * Gives the start button its press feel: on press it sinks 20 units with a click sound if
 * OnStartBtnCanClick allows, otherwise 10 with a refusal sound; on release it springs back and, if
 * still allowed, calls OnStartBtnClick. Each press or release replaces the button's TweenPosition
 * with a fresh 0.2 s tween that removes itself when done.
 */
using UnityEngine;
using Util;

public class StartBtnTouch1 : MonoBehaviour {

	public VoidDelegate OnStartBtnClick=null;
	public BoolDelegate OnStartBtnCanClick=null;

	/// <summary>
	/// Depth of the last press, reused so the release tween starts where the press ended.
	/// </summary>
	private int _moveDistnce = 0; 

    //button Tween	

    private TweenPosition nowTween;

	void Start () {
        Debug.Log("StartBtnTouch1_start");
        // Both delegates are called on each press and release, so they need to be set before the
        // first press.
        UIEventListener.Get(this.gameObject).onPress=StartBtnPress;
	}

    public void StartBtnPress(GameObject gameObject, bool state)
    {
        if (state)
        {
            Debug.Log("down");
			if (OnStartBtnCanClick ()) {
				
				Singleton<SoundManager>.Instance.playBtnDown ();
				
				_moveDistnce = -20;
			} else {
				
				Singleton<SoundManager>.Instance.playBtnNotWork ();
				
				_moveDistnce = -10;
			}
			CreateDownTweenPosition (gameObject,_moveDistnce).Play (true);
        }
        else
        {
            Debug.Log("up");

			Singleton<SoundManager>.Instance.playBtnUp ();
			
			CreateUpTweenPosition(gameObject,_moveDistnce).Play (true);

			// Allowance is checked again on release, so a spin that began during the press blocks
			// the click.
			if (OnStartBtnCanClick ()) {
				OnStartBtnClick ();
			}

        }
        
    }

    /// <summary>
    /// 初始化button Tween
    /// </summary>
    /// <param name="gameObject"></param>
    /// <returns></returns>
	private TweenPosition CreateDownTweenPosition(GameObject gameObject,int moveDistance)
    {
        //每次移除动画，防止多次创建动画
        if (gameObject.GetComponent<TweenPosition>() != null)
        {
            nowTween = gameObject.GetComponent<TweenPosition>();  
            DestroyTween();
        }

		TweenPosition _downBtnTweenPosition = gameObject.AddComponent<TweenPosition>();

        // Tween positions are absolute local coordinates: the button moves between (0, 0, 0) and
        // (0, moveDistance, 0).
        _downBtnTweenPosition.from = new Vector3(0, 0, 0);

		_downBtnTweenPosition.to = new Vector3(0, moveDistance, 0);

        _downBtnTweenPosition.duration = 0.2f;

        // nowTween follows the newest tween, so a finishing one destroys whichever tween is
        // current.
        _downBtnTweenPosition.onFinished.Add(new EventDelegate(DestroyTween));
        nowTween = _downBtnTweenPosition;
        return _downBtnTweenPosition;
    }

    /// <summary>
    /// 销毁button Tween
    /// </summary>
    private void DestroyTween()
    {
        Destroy(nowTween);
    }

    /// <summary>
    /// 初始化button Tween
    /// </summary>
    /// <param name="gameObject"></param>
    /// <returns></returns>
	private TweenPosition CreateUpTweenPosition(GameObject gameObject,int moveDistance)
    {
        //每次移除动画，防止多次创建动画
        if (gameObject.GetComponent<TweenPosition>() != null)
        {
            nowTween = gameObject.GetComponent<TweenPosition>();
            DestroyTween();
        }

		TweenPosition _upBtnTweenPosition = gameObject.AddComponent<TweenPosition>();

		_upBtnTweenPosition.from = new Vector3(0, moveDistance, 0);

        _upBtnTweenPosition.to = new Vector3(0, 0, 0);

        _upBtnTweenPosition.duration = 0.2f;
        nowTween = _upBtnTweenPosition;
        _upBtnTweenPosition.onFinished.Add(new EventDelegate(DestroyTween));
        return _upBtnTweenPosition;
    }

    void Update () {
		
	}
    
	public static StartBtnTouch1 Get(GameObject gameObject) {

        // Returns null when the object has no StartBtnTouch1.
        StartBtnTouch1 btn = gameObject.GetComponent<StartBtnTouch1>();

        return btn;
	}

	public delegate bool BoolDelegate();

	public delegate void VoidDelegate();
}
