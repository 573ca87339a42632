/*
 * Builds the six reward labels around the wheel and sets their text and outline colour. Start
 * instantiates six copies of RewardPrefeb, rotated 60° apart, and keeps the first child label of
 * each. It then calls onRewardListLoad so the owner can fill them. changeSpinType sets every
 * label's outline colour, and changeSpinRewardList writes "X " before each comma-separated entry.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Util;

public class IdleSpinRewardList : UnityEngine.MonoBehaviour
{
    public delegate void VoidDelegate();
    
    public GameObject RewardPrefeb;

    private readonly List<UILabel> rewardLabelList = new List<UILabel>();
    
    private const string normalColor = "2C6197FF";

    private const string goldColor = "AA4333FF";

    public IdleSpinRewardList.VoidDelegate onRewardListLoad;

    private void Start()
    {
        for (int i = 0; i < 6; i++)
        {
            GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(this.RewardPrefeb);
            gameObject.name = "RewardContainer" + i;
            gameObject.transform.SetParent(base.transform, false);
            gameObject.transform.localEulerAngles = new Vector3(0f, 0f, 60f * i);
            this.rewardLabelList.Add(gameObject.transform.GetChild(0).GetComponent<UILabel>());
        }
        // Called without a null check, so the owner must set onRewardListLoad before this Start
        // runs.
        this.onRewardListLoad();
    }

    public void changeSpinType(IdleSpin.IdleSpinType idleSpinType)
    {
        foreach (UILabel current in this.rewardLabelList)
        {
            current.effectColor = ColorUtils.HexToColor((idleSpinType == IdleSpin.IdleSpinType.normal) ? "2C6197FF" : "AA4333FF");
        }
    }

    public void changeSpinRewardList(string rewardList)
    {
        // "18k,36k,54k,72k,90k,108k," splits into seven parts with an empty last part. Only the
        // first six are used, entry i going to the label at 60·i degrees. Fewer than six entries
        // throws IndexOutOfRangeException.
        string[] array = rewardList.Split(new char[]
        {
            ','
        });
        for (int i = 0; i < this.rewardLabelList.Count; i++)
        {
            this.rewardLabelList[i].text = "X " + array[i];
        }
    }
}
