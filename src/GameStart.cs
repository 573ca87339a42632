/*
 * Runs the prize wheel: the start button reports taps to the host through AppUnityBridge and only
 * works while no spin runs. The host then sends JSON spin commands: SpinBeginToRotate starts an
 * open spin by a relative angle, and SpinBeginToStop replaces it with a final spin to an absolute
 * angle whose end reports game over. Update plays a tick sound per 30 degrees turned.
 */
using Entity.Game;
using System;
using System.Collections.Generic;
using UnityEngine;
using Util;

public class GameStart : MonoBehaviour
{

	#region 字段

	private Dictionary<string, GameObject> allObjects;

	private GameObject _wheelContainer;

	private GameObject _gameCoolDownTime;

	private GameObject _gamePlayTimes;

	private GameObject _gameStartBtn;

	// 保存实例的静态成员变量

	private static volatile GameStart _instance;

	/// <summary>
	/// Latest stop-spin tween, destroyed when the next stop spin starts.
	/// </summary>
	TweenRotation _nowTweenRotation1;

	/// <summary>
	/// Latest open-spin tween, destroyed when a stop spin starts.
	/// </summary>
	TweenRotation _nowTweenRotation2;

	/// <summary>
	/// True from a stop spin's start until its tween finishes.
	/// </summary>
	private bool _isRunning1 = false;

	/// <summary>
	/// True while an open spin runs; cleared when it finishes or a stop spin takes over.
	/// </summary>
	private bool _isRunning2 = false;

	private float _lastRotationZ = 0;

	#endregion 字段

	#region 实现单例

	/**
	 * 	实现单例
	 **/

	public static GameStart Instance {

		//取得实例
		get { return _instance ?? (_instance = FindObjectOfType<GameStart> ()); }
	}

	#endregion 实现单例

	// Use this for initialization
	void Start ()
	{

		Debug.Log ("Start!");

		Singleton<SoundManager>.Instance.initSpin ();

		allObjects = UiUtils.CollectAllGameObjects (this.gameObject);

		_wheelContainer = allObjects ["WheelContainer"];

		// StartBtnTouch1 calls these two on press and release of BtnMiddle.
		StartBtnTouch1.Get (allObjects ["BtnMiddle"]).OnStartBtnClick = GameStartClick;

		StartBtnTouch1.Get (allObjects ["BtnMiddle"]).OnStartBtnCanClick = StartBtnCanClick;

	}

	private bool StartBtnCanClick ()
	{
		return !_isRunning1 && !_isRunning2;
	}

	private void GameStartClick ()
	{
		AppUnityBridge.Instance._StartBtnClick ();
	}

	public void SpinBeginToRotate (String SpinRotateInfo)
	{

		if (SpinRotateInfo == null)
			throw new ArgumentNullException ("SpinRotateInfo");

		SpinRotateInfo info = JsonUtility.FromJson<SpinRotateInfo> (SpinRotateInfo);

		Debug.Log ("SpinBeginToRotate");

		Debug.Log (SpinRotateInfo);

		Debug.Log (info.rotate + "----" + info.duration);

		WheelBeginToRotateNoAndroidCallback (info.rotate, info.duration);
	}

	public void SpinBeginToStop (String SpinRotateInfo)
	{

		if (SpinRotateInfo == null)
			throw new ArgumentNullException ("SpinRotateInfo");

		SpinRotateInfo info = JsonUtility.FromJson<SpinRotateInfo> (SpinRotateInfo);

		Debug.Log ("SpinBeginToStop");

		Debug.Log (SpinRotateInfo);

		Debug.Log (info.rotate + "----" + info.duration);

		WheelBeginToRotate (info.rotate, info.duration);
	}

	/**
	 * 旋转转动物体
	 * 
	 * @param rotate
	 * @param time
	 */
	private void WheelBeginToRotate (int rotate, int duration)
	{
		_isRunning1 = true;

		// The container's own TweenRotation serves as a template: its transform gives the current
		// angle and its curve is copied, while each spin adds a new TweenRotation beside it.
		TweenRotation _wheelContainerTweenRotation = _wheelContainer.GetComponent<TweenRotation> ();

		TweenRotation _tweenRotation = this._wheelContainer.AddComponent<TweenRotation> ();

		// From the current angle to rotate - 360: z % 360 equals z since localEulerAngles.z is in
		// [0, 360), so the z terms cancel and rotate 1800 ends at 1440 whatever the start.
		_tweenRotation.from = new Vector3 (0, 0, _wheelContainerTweenRotation.transform.localEulerAngles.z); 

		//顺时针用负值
		_tweenRotation.to = new Vector3 (0, 0, -360 - _wheelContainerTweenRotation.transform.localEulerAngles.z % 360 + _wheelContainerTweenRotation.transform.localEulerAngles.z + rotate);

		_tweenRotation.duration = duration;

		_tweenRotation.animationCurve = _wheelContainerTweenRotation.animationCurve;

		// Its finish clears _isRunning1 and tells the host the game ended.
		_tweenRotation.onFinished.Add (new EventDelegate (DestroyTween));

		_tweenRotation.Play (true);

		// The stop spin replaces the free spin and the last stop spin: their tweens are destroyed
		// and the free spin's flag cleared.
		UnityEngine.Object.Destroy (_nowTweenRotation2);
		UnityEngine.Object.Destroy (_nowTweenRotation1);
		_isRunning2 = false;
		_nowTweenRotation1 = _tweenRotation;
	}

	private void WheelBeginToRotateNoAndroidCallback (int rotate, int duration)
	{
		_isRunning2 = true;

		TweenRotation _wheelContainerTweenRotation = _wheelContainer.GetComponent<TweenRotation> ();

		TweenRotation _tweenRotation = this._wheelContainer.AddComponent<TweenRotation> ();

		// Open spin is relative: from the current angle to that angle plus rotate, e.g. 90 with
		// rotate 720 ends at 810.
		_tweenRotation.from = new Vector3 (0, 0, _wheelContainerTweenRotation.transform.localEulerAngles.z); 

		//顺时针用负值
		_tweenRotation.to = new Vector3 (0, 0, _wheelContainerTweenRotation.transform.localEulerAngles.z + rotate);
		_tweenRotation.duration = duration;


		_tweenRotation.animationCurve = _wheelContainerTweenRotation.animationCurve;

		_tweenRotation.onFinished.Add (new EventDelegate (DestroyTweenNoAndroidCallback));

		_tweenRotation.Play (true);
		_nowTweenRotation2 = _tweenRotation;
	}

	private void DestroyTweenNoAndroidCallback ()
	{
		_isRunning2 = false;
	}

	private void DestroyTween ()
	{
		_isRunning1 = false;

		AppUnityBridge.Instance._GameEnd ();

	}

	// Update is called once per frame
	void Update ()
	{
		// Fires per 30-degree change since the last tick; a wrap past 0/360, e.g. 350 to 5, also
		// counts because the difference is 345.
		if (Mathf.Abs (_wheelContainer.transform.localEulerAngles.z - _lastRotationZ) >= 30) {

			Singleton<SoundManager>.Instance.playSpinTick ();

			_lastRotationZ = _wheelContainer.transform.localEulerAngles.z;
		}
	}

}
