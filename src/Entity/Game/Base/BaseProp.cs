/*
 * This is the base for upgradable props stored as assets. Load restores the saved state or makes a
 * fresh one, takes the current unlock's sprites and name, and then lets the subclass set up.
 * Upgrade raises the level by UpgradeInterval, switches to any unlocks crossed on the way, and
 * lets the subclass apply the change. Subclasses fill curCost, curRevenue and deltaRevenue for the
 * getters, and Save writes State back under id.
 */
using Libs.MoneyNumber;
using UnityEngine;
using Util;
using Dialog;
using System.Collections.Generic;

namespace Entity.Game.Base
{
	public abstract class BaseProp : ScriptableObject, Idleable
	{
		public delegate void DoWhenLevelLocked ();

		[HideInInspector] 
		public IdleState
			State;

		[Header ("Default Start Stats")] 
		public string
			id;

		protected MoneyNumber curCost;
		protected MoneyNumber curRevenue = new MoneyNumber ();
		protected MoneyNumber deltaRevenue;
		private string iconSprite;
		private string propSprite;
		private string propName;
		[Space]
		[Header ("List of Unlocks")] 
		public List<Unlock>
			Unlocks;
		[Space]
		public int order;
		public int UpgradeInterval = 1;


		public DoWhenLevelLocked LevelLockedAction;

		abstract protected bool DefaultActive ();

		abstract protected void OnSetup ();

		abstract protected void OnUpgrade ();

		public void Load ()
		{
			// With no save, the state is level 0, lastTime -1 and the subclass's default active
			// flag.
			State = IdleTools.States.LoadBusinessState (id) ?? new IdleState () {
				active = DefaultActive (),
				lastTime = -1,
				level = 0
			};

			// Unlocks must be sorted by levelToUnlock. The loop takes the last entry already
			// reached and stops at the first one not reached.
			foreach (var unlock in Unlocks) {
				if (unlock.levelToUnlock <= State.level) {
					iconSprite = unlock.sprite;
					propSprite = unlock.propSprite;
					propName = unlock.name;
				} else {
					break;
				}
			}

			if (LevelLockedAction != null) {
				LevelLockedAction ();
			}


			OnSetup ();
		}

		public void Upgrade ()
		{
			AppUnityBridge.Instance._TrackBuyGoods(this.id,this.UpgradeInterval,this.CurrentCost().ToDouble());
			GameManager.Instance.onShowCharactorShader (id);
			Singleton<SoundManager>.Instance.playBuyUpgrade ();
			// The level rises before OnUpgrade runs, so subclasses see the new level while still
			// holding the old cost and delta.
			State.level += UpgradeInterval;
			for (int i = 0; i < Unlocks.Count - 1; i++) {
				var unlock = Unlocks [i];
				// An unlock fires when its level lies in (old level, new level]. For example,
				// going from 8 with interval 5 fires both 10 and 13, and the later one wins the
				// sprites. Entry 0 is never checked here.
				if (State.level - UpgradeInterval < Unlocks [i + 1].levelToUnlock && Unlocks [i + 1].levelToUnlock <= State.level) {
					unlock = Unlocks [i + 1];
					Singleton<SoundManager>.Instance.playCharacterUpgrade ();
					iconSprite = unlock.sprite;
					propSprite = unlock.propSprite;
					propName = unlock.name;
					if (LevelLockedAction != null) {
						LevelLockedAction ();
					}
				}
			}




			OnUpgrade ();
		}


		public void Save ()
		{
			IdleTools.States.SaveBusinessState (State, id);
		}

		public virtual void CountSupportSkipLevel ()
		{
			
		}

		public virtual MoneyNumber CurrentCost ()
		{
			return curCost;
		}

		public MoneyNumber CurrentRevenue ()
		{
			return curRevenue;
		}

		public MoneyNumber DeltaRevenue ()
		{
			return deltaRevenue;
		}

		public string IconSprite ()
		{
			return iconSprite;
		}

		public string PropSprite ()
		{
			return propSprite;
		}

		public string Name ()
		{
			return propName;
		}
	}
}
