/*
 * Extension helpers for UI code: one flattens a GameObject hierarchy into a lookup by name, the
 * other writes a TimeSpan into a UILabel as hours:minutes:seconds.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public static class UiUtils
{
    public static Dictionary<string, GameObject> CollectAllGameObjects(this GameObject rootGameObject)
    {
        var objectMap = new Dictionary<string, GameObject>();
        CollectAllGameObject(objectMap, rootGameObject);
        return objectMap;
    }

    /// <summary>
    /// Depth-first walk that records each node before its children. When two objects share a name,
    /// the one visited later overwrites the earlier entry, so only the last one per name remains.
    /// </summary>
    private static void CollectAllGameObject(Dictionary<string, GameObject> objectMap, GameObject gameObject)
    {
        if (objectMap.ContainsKey(gameObject.name))
        {
            objectMap[gameObject.name] = gameObject;
        }
        else
        {
            objectMap.Add(gameObject.name, gameObject);
        }
        for (var i = 0; i < gameObject.transform.childCount; i++)
            CollectAllGameObject(objectMap, gameObject.transform.GetChild(i).gameObject);
    }

    /// <summary>
    /// Minutes and seconds are zero-padded but hours are not, and days are dropped: 1 day 2 h 5 min
    /// 7 s shows as 2:05:07.
    /// </summary>
    public static void formatTimeIntoLabel(this UILabel _labelCountDown, TimeSpan _timeSpan)
    {
        string minutes = _timeSpan.Minutes >= 10 ? string.Empty + _timeSpan.Minutes : "0" + _timeSpan.Minutes;
        string seconds = _timeSpan.Seconds >= 10 ? string.Empty + _timeSpan.Seconds : "0" + _timeSpan.Seconds;
        _labelCountDown.text = String.Format("{0}:{1}:{2}", _timeSpan.Hours, minutes, seconds);
    }
}
