/*
 * Scrolls the four child sprites Cloud_1 to Cloud_4 leftward by _moveSpeed local units every frame
 * and wraps each to the right side once it has fully passed the left one, for an endless cloud
 * band whose speed can be set from a string.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Util;

public class CloudMove : MonoBehaviour {

    #region 字段

    private Dictionary<string, GameObject> _allObjects;

    private GameObject _cloud1;
    private GameObject _cloud2;
    private GameObject _cloud3;
    private GameObject _cloud4;

    private float _moveSpeed = 1f;

    #endregion

    public void changeMoveSpeed(string speed)
    {
        // Parsed with a dot for decimals, whatever the device's locale; a non-number throws.
        _moveSpeed = Convert.ToSingle(speed, System.Globalization.CultureInfo.InvariantCulture);
    }

	void Start () {
        
        // A child missing any of the four names makes the dictionary lookup below throw
        // KeyNotFoundException.
        _allObjects = UiUtils.CollectAllGameObjects(this.gameObject);

        _cloud1 = _allObjects["Cloud_1"];

        _cloud2 = _allObjects["Cloud_2"];

        _cloud3 = _allObjects["Cloud_3"];

        _cloud4 = _allObjects["Cloud_4"];

    }
	
	void Update () {

        UpdateXPosition(_cloud1);

        UpdateXPosition(_cloud2);

        UpdateXPosition(_cloud3);
        
        UpdateXPosition(_cloud4);

    }

    private void UpdateXPosition(GameObject gameObject)
    {
        // Wraps at ±(414 + half the sprite width): with width 100 a cloud at x -464 or less jumps
        // to 464, otherwise it moves left by _moveSpeed; the step is per frame, so speed follows
        // frame rate.
        gameObject.transform.localPosition = new Vector3((gameObject.transform.localPosition.x <= -414 - gameObject.GetComponent<UISprite>().width / 2) ? 414 + gameObject.GetComponent<UISprite>().width / 2 : (gameObject.transform.localPosition.x - _moveSpeed), gameObject.transform.localPosition.y, 0);
    }
}
