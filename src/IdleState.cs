/*
 * Saved per-prop state: an active flag, a level and a last time, which BaseProp sets to -1 when
 * fresh.
 */
using System;

[Serializable]
public class IdleState
{
	public bool active;
	public int level;
	public long lastTime;
}
