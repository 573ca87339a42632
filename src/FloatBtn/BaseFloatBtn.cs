using System;
using System.Collections;
using UnityEngine;

namespace FloatBtn
{
	public abstract class BaseFloatBtn : MonoBehaviour
	{
		public UILabel FreeCoolDown;

		/// <summary>
		/// 悬浮按钮按钮
		/// </summary>
		public GameObject _FloatBtn;

		[HideInInspector]
		public long _lastTime;

		[HideInInspector]
		public bool isFree;

		private UIButton _uiButton;


		private  TimeSpan _timeSpan;
		/// <summary>
		/// Starts at one day in seconds, but StartCount overwrites it before any countdown runs.
		/// </summary>
		private long TimeInSecond = 86400L;
		protected string FreeDesc = "free";

		public delegate void StringDeleGate(string time );
		public StringDeleGate FloatCoolDownCount;


		/// <summary>
		/// One-second step taken from the remaining time on each tick.
		/// </summary>
		readonly TimeSpan _interval = new TimeSpan(0,0,1);

		/// <summary>
		/// 悬浮按钮点击事件
		/// </summary>
		/// <param name="go">Go.</param>
		protected abstract void onFloatBtnClick(GameObject go);

		//第二个协程 定时器
		private Coroutine _startCoroutine = null;


		/// <summary>
		/// time is in seconds; zero or less makes the button free at once instead of counting.
		/// </summary>
		public void refreshCount(long time){

			this._lastTime = time ;
			if (_lastTime > 0L) {
				StartCount ();
			} else {
				// 可以免费使用 
				isFree = true;
				FreeCoolDown.text = FreeDesc;
				if (_uiButton != null) {
					_uiButton.isEnabled = true;
				}
			}
		}
	

		void Start ()
		{
			_uiButton = _FloatBtn.GetComponent<UIButton> ();
			_FloatBtn.GetComponent<UIEventListener> ().onClick = onFloatBtnClick;

			// Only these users load a saved cooldown at start.
			if (GameManager.Instance.isGoodUser ()) {
				//首次进入
				loadData ();
			}
		}

		private void loadData(){
			// A countdown still running here is a resume: what it started stays applied.
			bool counting = _lastTime > 0;
			Entity.Game.FloatSpinCoolDownTime state = IdleTools.States.LoadState<Entity.Game.FloatSpinCoolDownTime>(this.gameObject.name, "CoolDownTime");
			_lastTime = state != null ? state.LastTime : 0;

			//计算离开的时间
			double s = IdleTools.TimeTools.TimeSpentOffline().TotalSeconds;
			// Time spent away is taken off the saved time, e.g. 3600 s saved after 1000 s away
			// leaves 2600 s.
			double lastTime = _lastTime - s ;

			// When away time covers the saved time (all but a fraction of a second), the button
			// becomes free.
			if ((long)lastTime > 0) {
				_lastTime =(long)lastTime;
				if (_lastTime > 0) {
					//继续倒计时 
					isFree = false;
					if (!counting) {
						CountResume ();
					}
					StartCount ();
				}
			} else if (counting) {
				// The countdown ran out while away: it ends now, not where it stood at the pause.
				StopCoroutine (_startCoroutine);
				_timeSpan = TimeSpan.Zero;
				CountFinish ();
			} else {
				//第二次进入
				isFree = true;
				FreeCoolDown.text = FreeDesc;
				if (_uiButton != null) {
					_uiButton.isEnabled = true;
				}
			}
		}

		private void StartCount(){
			TimeInSecond = _lastTime;
			// TimeSpan counts in 100 ns ticks, so seconds times 10,000,000 gives the span.
			_timeSpan = new TimeSpan (TimeInSecond * 10000000);

			if (TimeInSecond > 0L) {

				// Stops any earlier countdown so two never run at once.
				if (_startCoroutine != null) {
					StopCoroutine (_startCoroutine);
				}
				_startCoroutine = StartCoroutine (CountDown ());
			}
		}

		private void CountCooldown(TimeSpan _timeSpan ){
			string m = _timeSpan.Minutes >= 10 ?  string.Empty +  _timeSpan.Minutes : "0" + _timeSpan.Minutes;
			string s = _timeSpan.Seconds >= 10 ?  string.Empty +  _timeSpan.Seconds : "0" + _timeSpan.Seconds;
			string h = _timeSpan.TotalHours >= 10 ? string.Empty + (int)_timeSpan.TotalHours : "0" + (int)_timeSpan.TotalHours;
	
			// Shows "01h:05m" once an hour or more remains (whole days in the hours), else "04m:09s".
			FreeCoolDown.text = _timeSpan.TotalHours >= 1 ? h + "h:" + m + "m"  : m + "m:" + s + "s";
		}

		private void CountFinish(){
			//倒计时结束 设置 按钮状态
			isFree = true;
			if (_uiButton != null) {
				_uiButton.isEnabled = true;
			}
			_lastTime = 0;
			FreeCoolDown.text = FreeDesc;
			CountFinishDown ();
		}
		//倒计时完成 执行
		protected virtual void CountFinishDown(){
		}
		// Runs when a saved countdown goes on after a restart (not after a pause).
		protected virtual void CountResume(){
		}

		public void Save(){

			// Saves the seconds left on the span, not the loaded value, so a running countdown is
			// kept.
			_lastTime = GetLeftTime ();
			Debug.Log ("save time :" + this.gameObject.name + " :" + _lastTime);
			IdleTools.States.SaveState (this.gameObject.name, new Entity.Game.FloatSpinCoolDownTime (_lastTime), "CoolDownTime");
		}

		#region Second CountDown

		IEnumerator CountDown ()
		{
			// Ticks once a second; time away from the app while paused is added back only through
			// loadData on resume.
			while (TimeInSecond > 0) {
				yield return new WaitForSeconds (1f);
				TimeInSecond -- ;
				_timeSpan -= _interval;
				CountCooldown (_timeSpan);
				GetFormatLeftTime ();
			}
			CountFinish ();
		}
		public long GetLeftTime(){
			// Turns ticks back into whole seconds, dropping the fraction.
			return _timeSpan.Ticks / 10000000;
		}


		private void GetFormatLeftTime()
		{ 
			string m = _timeSpan.Minutes >= 10 ?  string.Empty +  _timeSpan.Minutes : "0" + _timeSpan.Minutes;
			string s = _timeSpan.Seconds >= 10 ?  string.Empty +  _timeSpan.Seconds : "0" + _timeSpan.Seconds;
			string h = _timeSpan.TotalHours >= 10 ? string.Empty + (int)_timeSpan.TotalHours : "0" + (int)_timeSpan.TotalHours;

			if (FloatCoolDownCount != null) {
				// Passes a timer text like "03:59:59" to anyone listening.
				FloatCoolDownCount (h + ":" + m + ":" + s);
			}
		}

		#endregion


		void  OnApplicationPause(bool pauseStatus){
		

			// Only runs on resume, not when the app pauses, so offline time is taken off again.
			if (!pauseStatus && GameManager.Instance.isGoodUser()) {
				 //第三次进入 和第二次进入逻辑一样
				loadData ();
			}
		}

	}


}
