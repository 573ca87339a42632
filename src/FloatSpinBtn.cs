/*
 * Spin floating button: a click logs an event, gives the spin panel prefab a reference to this
 * button and places a copy under DonaldPanel.
 */
using UnityEngine;

public class FloatSpinBtn : FloatBtn.BaseFloatBtn 
{

	protected override void onFloatBtnClick (GameObject go)
	{
		Util.AppUnityBridge.Instance._TrackCustomeEvent ("donald", "good_click", "float_spin");

		GameObject thisObj = Resources.Load<GameObject> ("Prefabs/IdleSpinPanel");
		thisObj.GetComponent<IdleSpinManager> ().FloatSpinBtn = this;
		GameObject.Instantiate (thisObj, GameObject.Find ("DonaldPanel").transform, false);
	}
}
