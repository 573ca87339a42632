/*
 * Drives a play-count widget: two bold labels for cooldown text and "available/max" plays, plus a
 * background and a progress sprite. SetGamePlayTimes parses a JSON play count, writes the label
 * and passes the fill ratio to ShowBgCounterState, which switches to the full sprites when the
 * ratio is exactly 1.
 */
using Entity.Game;
using System;
using System.Collections.Generic;
using UnityEngine;
using Util;

public class GameCounter : MonoBehaviour
{
	
	private Dictionary<string, GameObject> allObjects;
	
	private UILabel _gameCoolDownTime;
	
	private UILabel _gamePlayTimes;

	private GameObject _gameBgCounterFull;

	private GameObject _gameImgCounter;
	
    void Start()
    {
        allObjects = UiUtils.CollectAllGameObjects(this.gameObject);

        _gameCoolDownTime = allObjects["GameCoolDownTime"].GetComponent<UILabel>();

        _gamePlayTimes = allObjects["GamePlayTimes"].GetComponent<UILabel>();

        _gameBgCounterFull = allObjects["GameBgCounterFull"];

        _gameImgCounter = allObjects["GameImgCounter"];

        _gameCoolDownTime.fontStyle = FontStyle.Bold;

		_gamePlayTimes.fontStyle = FontStyle.Bold;

    }

	public void ShowBgCounterState(float percent)
	{
		// Exact comparison: only equal counts such as 5/5 give 1, and then the progress value is
		// left untouched and the cooldown label reads "full".
		if(percent == 1)
		{
			_gameBgCounterFull.GetComponent<UISprite>().spriteName = "gameBgCounterFull";

			_gameImgCounter.GetComponent<UISprite>().spriteName = "gameImgCounterFull";

            SetGameCoolDownTime("full");

        }
		else
		{
			_gameBgCounterFull.GetComponent<UISprite>().spriteName = "gameBgCounter";
			
			_gameImgCounter.GetComponent<UISprite>().spriteName = "gameImgCounter";

            // The bar fill is the ratio itself, e.g. 0.6 for 3 of 5 plays.
            _gameImgCounter.GetComponent<UIProgressBar>().value = percent;

        }
		
	}

	public void SetGameCoolDownTime(string timeString)
	{
		_gameCoolDownTime.text = timeString;
	}

	public void SetGamePlayTimes(String GamePlayTimesInfo) {
		
		if (GamePlayTimesInfo == null)
			throw new ArgumentNullException ("GamePlayTimesInfo");

		// Expects JSON with availableTimes and maxTimes fields, matching GamePlayTimesInfo.
		GamePlayTimesInfo info = JsonUtility.FromJson<GamePlayTimesInfo> (GamePlayTimesInfo);

		Debug.Log ("SetGamePlayTimes");

		Debug.Log (GamePlayTimesInfo);

		Debug.Log (info.availableTimes + "----" + info.maxTimes);

		_gamePlayTimes.text = info.availableTimes + "/" + info.maxTimes;

		// The float cast avoids integer division: 3/5 gives 0.6 rather than 0.
		ShowBgCounterState ((float)info.availableTimes / info.maxTimes);

	}

	public void SetGameCoolDownTimeTextSize(int size)
	{
		_gameCoolDownTime.fontSize = size;
	}
	
	public void SetGamePlayTimesTextSize(int size)
	{
		_gamePlayTimes.fontSize = size;
	}

    public void SetGameCoolDownTimeTextColor(string hex)
    {
        _gameCoolDownTime.color = ColorUtils.HexToColor(hex);
    }

    public void SetGamePlayTimesTextColor(string hex)
    {
        _gamePlayTimes.color = ColorUtils.HexToColor(hex);
    }
}
