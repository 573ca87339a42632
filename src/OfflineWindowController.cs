/*
 * Fills the offline window's labels. Hours are floored TotalHours and nothing is padded, so 1 day
 * 2 h 5 min 7 s shows as 26h 5m 7s.
 */
using System;
using UnityEngine;

public class OfflineWindowController : MonoBehaviour
{
    public UILabel OfftimeSpanLabel;
    public UILabel OfftimeCoinsLabel;
    public GameObject Button;

    public void ShowOfflineInfo(TimeSpan t, string moneyText)
    {
        OfftimeSpanLabel.text = Mathf.Floor((float)t.TotalHours) + "h " + t.Minutes + "m " + t.Seconds + "s";
        OfftimeCoinsLabel.text = moneyText;
    }
}
