/*
 * Animates a three-reel slot machine with four sprites per reel. SlotBeginToRun makes Update
 * scroll every item down each frame with flickering pressed sprites; SlotBeginToStop passes three
 * result symbols that stop the reels one after another with computed deceleration. When all reels
 * halt, each is tweened so its result item rests at y 0, matching results pulse and the host is
 * told the game ended.
 */
using DG.Tweening;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Util;

public class SlotMachine : MonoBehaviour
{
	//SLOT_STATE
	private int SLOT_STATE_IDLE = 0;
	private int SLOT_STATE_RUNNING = 1;
	private int SLOT_STATE_TO_STOP = 2;

	//MachineState
	private bool stopSlot = false;
	/// <summary>
	/// Per-reel states, using the same three values as slotState; a reel goes idle only once its
	/// speed reaches 0.
	/// </summary>
	private int slotLineState1 = 0;
	private int slotLineState2 = 0;
	private int slotLineState3 = 0;

	private int slotState = 0;

	private Transform[] _lines;
	/// <summary>
	/// Items of reel i sit at indices 4i to 4i+3; indices 2, 6 and 10 carry the result symbols.
	/// </summary>
	private Transform[] _slotItems;

	public float scrollSpeed = 1;

	private bool needShowHighLight = false;
	public string slotItemName = "Slots_Img_Item";

	/// <summary>
	/// Per-frame scroll distance of each reel while stopping, starting at 20 * scrollSpeed and
	/// reduced by that reel's _deltLine every frame.
	/// </summary>
	private float slowDownOffsetLine1;
	private float slowDownOffsetLine2;
	private float slowDownOffsetLine3;

	//need slow down line count
	private int _stopLines = 0;

	private float _deltLine1 = 0;
	private float _deltLine2 = 0;
	private float _deltLine3 = 0;

	/// <summary>
	/// Set once a reel has started its settle tween, so each reel settles once per spin.
	/// </summary>
	private bool hasLineMoveBack1 = false;
	private bool hasLineMoveBack2 = false;
	private bool hasLineMoveBack3 = false;

	private float slowDownBackDistance = 40;

	//slot  back count
	private int slowDownWheels = 2;

	// Use this for initialization
	void Start ()
	{
		Singleton<SoundManager>.Instance.initSlot ();

		StartBtnTouch1.Get (GameObject.Find ("BtnMiddle")).OnStartBtnClick = GameStartClick;
		StartBtnTouch1.Get (GameObject.Find ("BtnMiddle")).OnStartBtnCanClick = StartBtnCanClick;

		_lines = new Transform[3];
		_slotItems = new Transform[12];

		for (int i = 0; i < 3; i++) {


			Transform line = this.transform.Find ("Line" + i);

			_lines [i] = line;

			for (int j = 0; j < 4; j++) {

				Transform _item = _lines [i].Find ("SlotItem" + j);
				var uiSprite = _item.GetComponent<UISprite> ();
				// Random.Range with ints excludes the upper bound, so sprite numbers run 1 to 5.
				string weightName = slotItemName + UnityEngine.Random.Range (1, 6);
				uiSprite.spriteName = weightName;
				_slotItems [4 * i + j] = _item;

			}

		}

		slowDownOffsetLine1 = 20 * scrollSpeed;
		slowDownOffsetLine2 = 20 * scrollSpeed;
		slowDownOffsetLine3 = 20 * scrollSpeed;


	}

	private bool StartBtnCanClick ()
	{
		return slotState == SLOT_STATE_IDLE;
	}

	private void GameStartClick ()
	{
		AppUnityBridge.Instance._StartBtnClick ();
	}

	public void SlotBeginToRun ()
	{
		slotState = SLOT_STATE_RUNNING;
	}

	public void SlotBeginToStop (string slotStopList)
	{
		string[] stopWeights = slotStopList.Split (',');

		// Expects at least three comma-separated values; the highlight shows only when all three
		// match, e.g. "3,3,3".
		needShowHighLight = stopWeights [0].Equals (stopWeights [1]) && stopWeights [0].Equals (stopWeights [2]);

		SlotBeginStop (stopWeights [0], stopWeights [1], stopWeights [2]);
	}

	private void DoSlot ()
	{

		slotLineState1 = SLOT_STATE_RUNNING;
		slotLineState2 = SLOT_STATE_RUNNING;
		slotLineState3 = SLOT_STATE_RUNNING;

		float offsetY = 20 * scrollSpeed;

		foreach (Transform slotItem in _slotItems) {
			ChangeSlotItemPositionByOffset (slotItem, offsetY);
		}

	}

	private static void ChangeSlotItemPositionByOffset (Transform slotItem, float offsetY)
	{
		// Moves down and wraps by 640: a y - offset at or below -320 becomes y - offset + 640,
		// e.g. y -310 with offset 20 goes to 310.
		slotItem.localPosition = new Vector3 (slotItem.localPosition.x, slotItem.localPosition.y - offsetY <= -320 ? 320 - Mathf.Abs (-320 + offsetY - slotItem.localPosition.y) : slotItem.localPosition.y - offsetY, 0);
	}

	
	// Update is called once per frame
	void Update ()
	{

		if (slotState == SLOT_STATE_RUNNING) {
			DoSlot ();
			// A new delayed sprite swap starts every running frame, so after 0.1 s the pressed
			// sprites change about every frame.
			ChangeItemShowState (0.1f, true);
		} else if (slotState == SLOT_STATE_TO_STOP) {
			SlowDownSlot ();
		}


		// Plays the reel sound per 250 units item 10 moves; a 640 wrap jump also triggers it.
		if (Mathf.Abs (_lastLocalPositionY - _slotItems [10].localPosition.y) >= 250) {

			Singleton<SoundManager>.Instance.playSlotRotation ();

			_lastLocalPositionY = _slotItems [10].localPosition.y;
		}

	}

	void ChangeItemShowState (float delayTime, bool isShowPressed)
	{

		StartCoroutine (DelayAction (delayTime, () => {
			
			foreach (Transform slotItem in _slotItems) {

				string weightName = slotItem.GetComponent<UISprite> ().spriteName;

				// Releasing cuts the name to slotItemName plus one character, dropping "_Pressed",
				// so sprite numbers are single digits.
				slotItem.GetComponent<UISprite> ().spriteName = (isShowPressed ? slotItemName + UnityEngine.Random.Range (1, 6) + "_Pressed" : weightName.Substring (0, slotItemName.Length + 1));
			}

		}));

	}

	private void SlowDownSlot ()
	{
		// _stopLines counts reels told to stop, always in order one, two, three, so it selects
		// which speeds decrease.
		switch (_stopLines) {
		case 3:
			slowDownOffsetLine1 -= _deltLine1;
			slowDownOffsetLine2 -= _deltLine2;
			slowDownOffsetLine3 -= _deltLine3;
			break;

		case 2:
			slowDownOffsetLine1 -= _deltLine1;
			slowDownOffsetLine2 -= _deltLine2;
			break;

		case 1:
			slowDownOffsetLine1 -= _deltLine1;
			break;

		}

//第一个卷轴减速为0
		if (slowDownOffsetLine1 <= 0) {
			if (slotLineState1 != SLOT_STATE_IDLE)
				Singleton<SoundManager>.Instance.playSlotStop1 ();
			slotLineState1 = SLOT_STATE_IDLE;
			slowDownOffsetLine1 = 0;
		}
//第二个卷轴滚动位置小于等于0
		if (slowDownOffsetLine2 <= 0) {
			if (slotLineState2 != SLOT_STATE_IDLE)
				Singleton<SoundManager>.Instance.playSlotStop2 ();
			slotLineState2 = SLOT_STATE_IDLE;
			slowDownOffsetLine2 = 0;
		}
		// Reel three stopping ends the whole spin, once the first two reels have stopped too.
		if (slowDownOffsetLine3 <= 0) {
			if (slotLineState3 != SLOT_STATE_IDLE)
				Singleton<SoundManager>.Instance.playSlotStop3 ();
			slotLineState3 = SLOT_STATE_IDLE;
			slowDownOffsetLine3 = 0;
			// The machine goes idle only here, which also resets _stopLines for the next spin.
			if (slowDownOffsetLine1 <= 0 && slowDownOffsetLine2 <= 0) {
				slotState = SLOT_STATE_IDLE;
				_stopLines = 0;
			}
			

		}

		for (int i = 0; i < 4; i++) {
			Transform slotItem = _slotItems [i];
			ChangeSlotItemPositionByOffset (slotItem, slowDownOffsetLine1);
		}

		for (int i = 4; i < 8; i++) {
			Transform slotItem = _slotItems [i];
			ChangeSlotItemPositionByOffset (slotItem, slowDownOffsetLine2);
		}

		for (int i = 8; i < 12; i++) {
			Transform slotItem = _slotItems [i];
			ChangeSlotItemPositionByOffset (slotItem, slowDownOffsetLine3);
		}

//第一转轴
		if (slotLineState1 == SLOT_STATE_IDLE && !hasLineMoveBack1) {
			hasLineMoveBack1 = true;

			MoveBackByLines (0);
		}

		if (slotLineState2 == SLOT_STATE_IDLE && !hasLineMoveBack2) {
			hasLineMoveBack2 = true;


			MoveBackByLines (1);
		}

		if (slotLineState3 == SLOT_STATE_IDLE && !hasLineMoveBack3) {
			hasLineMoveBack3 = true;


			MoveBackByLines (2);
		}

		// End of spin: speeds and settle flags are restored for the next spin before the host is
		// told the game ended.
		if (slotState == SLOT_STATE_IDLE) {

			slowDownOffsetLine1 = scrollSpeed * 20;
			slowDownOffsetLine2 = scrollSpeed * 20;
			slowDownOffsetLine3 = scrollSpeed * 20;

			hasLineMoveBack1 = false;
			hasLineMoveBack2 = false;
			hasLineMoveBack3 = false;

			if (needShowHighLight) {
				StartCoroutine (DelayAction (0.4f, () => {
					HighLight (_slotItems [2]);
					HighLight (_slotItems [6]);
					HighLight (_slotItems [10]);
				}));
			}

			AppUnityBridge.Instance._GameEnd ();

		}
	}

	private void MoveBackByLines (int line)
	{
		for (int index = 4 * line; index < 4 + 4 * line; index++) {
			Transform slotItem = _slotItems [index];

			// The shift is the current y of the reel's result item, so it lands at y 0, half the
			// way in each of two 0.1 s steps.
			float moveDistanceHalf = _slotItems [(4 * line) + 2].localPosition.y;

			TweenMove2Back (slotItem, slotItem.localPosition, new Vector3 (slotItem.localPosition.x, slotItem.localPosition.y - moveDistanceHalf / 2, 0f), new Vector3 (slotItem.localPosition.x, slotItem.localPosition.y - moveDistanceHalf, 0f));


			}

		}

		private float _lastLocalPositionY = 0;

		private void SlotBeginStop (string item1, string item2, string item3)
		{
			slotState = SLOT_STATE_TO_STOP;

			// Reel one starts stopping after 0.1 s, reel two 0.5 to 1.5 s later and reel three
			// another 0.5 to 1.5 s after that, each placing its result symbol before decelerating.
			StartCoroutine (DelayAction (0.1f, () => {
				ChangeItemShowState (0.3f, false);

			_slotItems [02].GetComponent<UISprite> ().spriteName = slotItemName + item1;

			// Stopping distance D: the result item's y, plus 340 per slowDownWheels, plus
			// slowDownBackDistance.
			var item0DTMove = _slotItems [2].localPosition.y + 340 * slowDownWheels + slowDownBackDistance;
			// d = v0^2 / (2D - v0) solves v0^2/(2d) + v0/2 = D, the distance of a speed falling
			// from v0 to 0 by d per frame; e.g. v0 20 and D 720 give d ≈ 0.282, about 71 frames.
			_deltLine1 = (float)(Math.Pow (slowDownOffsetLine1, 2) / (2 * item0DTMove - slowDownOffsetLine1));
			_stopLines++;
			slotLineState1 = SLOT_STATE_TO_STOP;

//卷轴2的耗时
			StartCoroutine (DelayAction (UnityEngine.Random.Range (0.5f, 1.5f), () => {
				ChangeItemShowState (0.9f, false);

				_slotItems [06].GetComponent<UISprite> ().spriteName = slotItemName + item2;
			var item1DTMove = _slotItems [6].localPosition.y + 340 * slowDownWheels + slowDownBackDistance;
			_deltLine2 = (float)(Math.Pow (slowDownOffsetLine2, 2) / (2 * item1DTMove - slowDownOffsetLine2));
			_stopLines++;
				slotLineState2 = SLOT_STATE_TO_STOP;

//第三个卷轴的耗时
				StartCoroutine (DelayAction (UnityEngine.Random.Range (0.5f, 1.5f), () => {
					ChangeItemShowState (0.9f, false);

					_slotItems [10].GetComponent<UISprite> ().spriteName = slotItemName + item3;
				var item2DTMove = _slotItems [10].localPosition.y + 340 * slowDownWheels + slowDownBackDistance;
				_deltLine3 = (float)(Math.Pow (slowDownOffsetLine3, 2) / (2 * item2DTMove - slowDownOffsetLine3));
				_stopLines++;
					slotLineState3 = SLOT_STATE_TO_STOP;
				}));

			}));


		}));

		}

		/**
	 * 延缓动作
	**/
		IEnumerator DelayAction (float dTime, Action callback)
		{
			// Runs as a coroutine on this MonoBehaviour, waiting dTime seconds of scaled time
			// before the callback.
			yield return new WaitForSeconds (dTime);
			callback ();
		}

		void TweenMove2Back (Transform tr, Vector3 pos1, Vector3 pos2, Vector3 pos3)
		{

			tr.localPosition = pos1;

			Holoville.HOTween.Sequence mySequence = new Holoville.HOTween.Sequence (new SequenceParms ());

        
			TweenParms tmpParms1 = new TweenParms ()
				.Prop ("localPosition", pos2)
				.Ease (EaseType.Linear);
			Holoville.HOTween.Tweener tween1 = HOTween.To (tr, 0.1f, tmpParms1);
        
			TweenParms tmpParms2 = new TweenParms ()
				.Prop ("localPosition", pos3)
				.Ease (EaseType.Linear);
			Holoville.HOTween.Tweener tween2 = HOTween.To (tr, 0.1f, tmpParms2);

			mySequence.Append (tween1);
			mySequence.Append (tween2);

			mySequence.Play ();
		}

		private void HighLight (Transform tf)
		{
			// DOTween punch: scale swings by 0.8 over 0.8 s with 3 vibrations and 0.8 elasticity.
			tf.DOPunchScale (new Vector3 (0.8f, 0.8f, 0), 0.8f, 3, 0.8f);
		}
	}
