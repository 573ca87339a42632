/*
 * Sets sprites count_1, count_2, ... to "x" plus each comma-separated value, so "5,10" shows x5
 * and x10; Start must have collected the children first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Util;

public class RewardList : MonoBehaviour {

    #region 字段

    private Dictionary<string, GameObject> _allObjects;


    #endregion

    void Start () {
        _allObjects = UiUtils.CollectAllGameObjects(this.gameObject);
    }


    public void SetRewardList(string rewardList)
    {

        string[] rewardNumbers = rewardList.Split(',');

        for (int i = 0; i < rewardNumbers.Length; i++)
        {

            _allObjects["count_" + (i + 1)].GetComponent<UISprite>().spriteName = "x" + rewardNumbers[i];
        }

    }


    void Update () {
		
	}
}
