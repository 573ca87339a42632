/*
 * Runs a step-by-step tutorial over the UI. _ShowGuide parses the built-in JSON and picks a step
 * sequence by user type; UpdateGuideInfo shows the mask, clones the target and any companion
 * objects into this panel, and places a hand sprite and a message. The target's copy forwards
 * presses to the original's handlers, and its release runs onCopyBtnClick, which restores the
 * original, destroys the clones and sprites, and schedules the next step after a delay.
 * _guideProgress counts shown steps and indexes progressStep, so the panel hides once every step
 * in the chosen sequence has been clicked through.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Entity.Guide;
#pragma warning disable

public class PanelGuide : MonoBehaviour
{
	/// <summary>
	/// Eight steps, indexed 0 to 7, which the arrays below select from. In highlightName the first
	/// name is the clickable target and any further comma-separated names are extra objects cloned
	/// into this panel.
	/// </summary>
	private const string guideStepJson = "{\n    \"guideSteps\":\n    [\n        {\n            \"highlightName\": \"Make More Button\",\n            \"guidePerson\":\"donald\",\n            \"needGuideMessage\": true,\n            \"guideMessageName\": \"chat_1\",\n            \"guideMessagePosition\": [-265, 201, 0],\n            \"guideHandPosition\": [227, 352, 0]\n        },\n        {\n            \"highlightName\": \"ConsumptionItem(Clone)/Button,ConsumptionItem(Clone)\",\n            \"guidePerson\":\"kim\",\n            \"needGuideMessage\": true,\n            \"guideMessageName\": \"chat_2\",\n            \"guideMessagePosition\": [315, -226, 0],\n            \"guideHandPosition\": [-306, -54, 0]\n        },\n        {\n            \"highlightName\": \"Collect Button,Chest Group\",\n            \"guidePerson\":\"che_guevara\",\n            \"needGuideMessage\": true,\n            \"guideMessageName\": \"chat_3\",\n            \"guideMessagePosition\": [341, 734, 0],\n            \"guideHandPosition\": [-85, 339, 0]\n        },\n        {\n            \"highlightName\": \"tab2\",\n            \"guidePerson\":\"obama\",\n            \"needGuideMessage\": true,\n            \"guideMessageName\": \"chat_4\",\n            \"guideMessagePosition\": [-245, -791, 0],\n            \"guideHandPosition\": [232, -672, 0]\n        },\n        {\n            \"highlightName\": \"BussinessItem(Clone)/Button,BussinessItem(Clone)\",\n            \"guidePerson\":\"hillary\",\n            \"needGuideMessage\": true,\n            \"guideMessageName\": \"chat_5\",\n            \"guideMessagePosition\": [315, -357, 0],\n            \"guideHandPosition\": [-306, -213, 0]\n        },\n        {\n            \"highlightName\": \"Make More Button\",\n            \"guidePerson\":\"donald\",\n            \"needGuideMessage\": true,\n            \"guideMessageName\": \"chat_1\",\n            \"guideMessagePosition\": [-285, 0, 0],\n            \"guideHandPosition\": [192, 157, 0]\n        },\n        {\n            \"highlightName\": \"Collect Button,env_chest\",\n            \"guidePerson\":\"che_guevara\",\n            \"needGuideMessage\": true,\n            \"guideMessageName\": \"chat_3\",\n            \"guideMessagePosition\": [369, 512, 0],\n            \"guideHandPosition\": [-78, 225, 0]\n        },\n        {\n            \"highlightName\": \"Collect Button,env_chest\",\n            \"guidePerson\":\"che_guevara\",\n            \"needGuideMessage\": true,\n            \"guideMessageName\": \"chat_3\",\n            \"guideMessagePosition\": [369, 512, 0],\n            \"guideHandPosition\": [-78, 225, 0]\n        }\n    ]\n}";
	/// <summary>
	/// Indices into the parsed guideSteps: money users see steps 5 and 6, good users 0 to 4, and
	/// guide type 2 only step 7.
	/// </summary>
	public static readonly int[] moneyUserStep = {5,6};
	public static readonly int[] goodeUserStep = {0,1,2,3,4};
    public static readonly int[] moneyUserCollectStep = { 7 };

	/// <summary>
	/// Sequence chosen by _ShowGuide; UpdateGuideInfo and onCopyBtnClick index and bound it with
	/// _guideProgress.
	/// </summary>
	private int[] progressStep ;

	public GameObject messagePrefeb;
	public GameObject handPrefeb;

	public GameObject Mask;

	private GameObject Highlight;
	/// <summary>
	/// Clones of the extra objects named in a step, destroyed together when the highlighted copy is
	/// released.
	/// </summary>
	List<GameObject> ohterObject = new List<GameObject>();

	/// <summary>
	/// Original click and press handlers of the target, captured in MoveHighlight so the copy can
	/// forward to them.
	/// </summary>
	private UIEventListener.VoidDelegate _callback;
	private UIEventListener.BoolDelegate _callbackPress;
	private Transform _guideHand;
	private Transform _guideMessage;
	GameObject _copyObject;

	GuideStepList _guideStepList;
	/// <summary>
	/// Count of steps already shown; it is one ahead of the step on screen because UpdateGuideInfo
	/// increments it after building the step.
	/// </summary>
	int _guideProgress = 0;
	int clickTimes;

	/// <summary>
	/// Type "0" selects the good-user steps, "1" the money-user steps and "2" the collect step; any
	/// other value hides the panel with no guide.
	/// </summary>
	public void _ShowGuide (string guideType)
	{
		_guideStepList = JsonUtility.FromJson<GuideStepList> (guideStepJson);
		Debug.Log ("_ShowGuide" + guideType);

		if ("0".Equals (guideType)) {
			//Donald User 
			progressStep = goodeUserStep;
			UpdateGuideInfo ();

		} else if ("1".Equals (guideType)) {
			//Money User 
			progressStep = moneyUserStep;
			UpdateGuideInfo ();
		} else if("2".Equals(guideType)){
			progressStep = moneyUserCollectStep;
			UpdateGuideInfo ();
		}else{
            //no Guide
			this.gameObject.SetActive(false);
        }
	}

	void MoveHighlight ()
	{
		_copyObject = Instantiate<GameObject> (Highlight); 
		// Matching local values under the original's parent gives the copy the original's world
		// placement; assigning parent again keeps that world placement while moving the copy under
		// this panel.
		_copyObject.transform.parent = Highlight.transform.parent;
		_copyObject.transform.localPosition = Highlight.transform.localPosition;
		_copyObject.transform.localRotation = Highlight.transform.localRotation;
		_copyObject.transform.localScale = Highlight.transform.localScale;

		_copyObject.transform.parent = this.gameObject.transform;


		// The copy gets only a press handler; clicks are produced from its release in
		// onCopyBtnPress.
		_callback = UIEventListener.Get (Highlight).onClick;
		_callbackPress = UIEventListener.Get (Highlight).onPress;
		UIEventListener.Get (_copyObject).onPress += onCopyBtnPress;
		// Hiding the original leaves the copy as the only visible, clickable target.
		Highlight.SetActive (false);
	}

	void onCopyBtnPress (GameObject go, bool state)
	{
		if (_callbackPress != null) {
			_callbackPress (go, state);
		}
		// The press is passed on; the release counts as the click that advances the guide and
		// removes the copy, so the original handler sees both.
		if (!state) {
			onCopyBtnClick (go);
		}
	}

	void onCopyBtnClick (GameObject go)
	{
		//重置高亮对象点击功能
		Highlight.SetActive (true);

		MonoBehaviour.print ("onCopyBtnClick!");
		if (_callback != null) {
			_callback (go);
		}
		// Clear drops the copy's listener handlers before the copy is destroyed.
		UIEventListener.Get (_copyObject).Clear ();
		Destroy (_copyObject);
		Destroy (_guideMessage.gameObject);
		Destroy (_guideHand.gameObject);
		if (ohterObject != null) {
			foreach (var item in ohterObject) {
				Destroy (item);
			}
		}

		_copyObject = null;
		Mask.SetActive (false);

		//防止点击空白区域隐藏窗口 暂时解决方案为延时触发
		if (_guideProgress < progressStep.Length) {
			// Progress 4 means four steps were shown, so the fifth good-user step appears at once;
			// every other step waits three seconds.
			StartCoroutine(DelayAction (_guideProgress == 4 ? 0f : 3f, UpdateGuideInfo));
		} else {
			// Every step in the sequence has been clicked through.
			this.gameObject.SetActive (false);
		}
		
	}

	/// <summary>
	/// 更新显示内容
	/// </summary>
	private void UpdateGuideInfo ()
	{
		Mask.SetActive (true);
		
		// Example: for a money user after one click, _guideProgress is 1 and progressStep[1] is 6,
		// so the second Collect Button step is shown.
		GuideStepList.GuideStep guideStep = _guideStepList.guideSteps [progressStep [_guideProgress]];

		string[] objectsName = guideStep.highlightName.Split (',');

		//make more first For it's position confused
		if (_guideProgress == 1 && GameManager.Instance.isGoodUser()) {
			// On a good user's second step (progress 1), tab 3 is selected before GameObject.Find
			// runs, since Find only returns active objects.
			GameManager.Instance.UiManager.TabBarController.SelectTab (3);
		}
		// The target is used by MoveHighlight without a null check, so it must exist and be
		// active.
		Highlight = GameObject.Find (objectsName [0]);
		if (objectsName.Length > 1) {

			for (int i = 1; i < objectsName.Length; i++) {
				GameObject mIOther = GameObject.Find (objectsName [i]);
				// Extra objects that are not found are skipped.
				if (mIOther == null) {
					continue;
				}
				// Same placement as MoveHighlight: match local values under the original parent,
				// then reparent to this panel keeping the world placement.
				GameObject mOtherClone = Instantiate<GameObject> (mIOther); 
				mOtherClone.transform.parent = mIOther.transform.parent;
				mOtherClone.transform.localPosition = mIOther.transform.localPosition;
				mOtherClone.transform.localRotation = mIOther.transform.localRotation;
				mOtherClone.transform.localScale = mIOther.transform.localScale;
				mOtherClone.transform.parent = this.gameObject.transform;
				ohterObject.Add (mOtherClone);
			}
		}
			
		MoveHighlight ();

		//添加引导对话

		_guideMessage = Instantiate<GameObject> (messagePrefeb).transform;
		_guideMessage.SetParent (this.transform, false);

		_guideHand = Instantiate<GameObject> (handPrefeb).transform;
		_guideHand.gameObject.GetComponent<UISprite> ().spriteName = guideStep.guidePerson;
		_guideHand.SetParent (this.transform, false);
		// The message is set one depth below the hand sprite so the hand draws on top.
		var chatDepth = _guideHand.GetComponent<UISprite> ().depth;

		_guideMessage.gameObject.SetActive (guideStep.needGuideMessage);

		if (guideStep.needGuideMessage) {
			_guideMessage.GetComponent<UISprite> ().spriteName = guideStep.guideMessageName;
			_guideMessage.GetComponent<UISprite> ().depth = chatDepth - 1;
			var messagePosition = guideStep.guideMessagePosition;
			// Positions are read as x, y, z, so each position list needs at least three entries.
			_guideMessage.localPosition = new Vector3 (messagePosition [0], messagePosition [1], messagePosition [2]);
		}

		var handPosition = guideStep.guideHandPosition;
		_guideHand.localPosition = new Vector3 (handPosition [0], handPosition [1], handPosition [2]);
		
		// Incremented after the step is built, so onCopyBtnClick compares the number of shown
		// steps with progressStep.Length.
		_guideProgress = _guideProgress + 1;
	}


	/// <summary>
	/// 延时执行
	/// </summary>
	/// <returns>The delay action.</returns>
	/// <param name="dTime">D time.</param>
	/// <param name="callback">Callback.</param>
	private IEnumerator DelayAction (float dTime, Action callback)
	{
		// Example: DelayAction(3f, UpdateGuideInfo) builds the next step three seconds of scaled
		// time after the click.
		yield return new WaitForSeconds(dTime);
		callback ();
	}

	/// <summary>
	/// 间隔执行
	/// </summary>
	/// <returns>The RepeatAction.</returns>
	/// <param name="dTime">D time.</param>
	/// <param name="count">Count.</param>
	/// <param name="callback1">Callback1.</param>
	/// <param name="callback2">Callback2.</param>
	private IEnumerator RepeatAction (float dTime, int count, Action callback1, Action callback2)
	{
		// Post-decrement gives i the old count and count the reduced one: RepeatAction(1f, 3, a,
		// b) runs a three times, one second apart, then runs b one second after the third.
		int i = count--;
		if (i > 0) {
			callback1 ();
			yield return new WaitForSeconds(dTime);
			//递归深度!
			StartCoroutine (RepeatAction (dTime, count, callback1, callback2));
		} else {
			
			// Reached once count is zero, from the last nested coroutine.
			callback2 ();
		}
        
        
    }
}
