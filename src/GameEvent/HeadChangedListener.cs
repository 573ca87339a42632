/*
 * Three components, each exposing a UnityEvent: chest changes carry two strings, glasses changes a
 * bool, hammer changes one string. Each event type is a concrete Serializable subclass so Unity
 * can serialize it and show it in the Inspector for wiring listeners.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

namespace GameEvent 
{
	public class ChestChangedListener : MonoBehaviour
	{
		[System.Serializable]
		public class ChestChangedEvent : UnityEvent<string,string>{}
		public ChestChangedEvent onChestChanged = new ChestChangedEvent();
	}

	public class GlassesChangedListener : MonoBehaviour
	{
		[System.Serializable]
		public class GlassesChangedEvent : UnityEvent<bool>{}
		public GlassesChangedEvent onGlassesChanged = new GlassesChangedEvent();
	}
		
	public class HammerChangedListener : MonoBehaviour
	{
		[System.Serializable]
		public class HammerChangedEvent : UnityEvent<string>{}
		public HammerChangedEvent onHammerChanged = new HammerChangedEvent();
	}
}
