/*
 * One unlock step: the level it needs, plus the sprites and name it grants.
 */
using System;

[Serializable]
public class Unlock
{
	public int levelToUnlock;
	public string sprite;
	public string name;
	public string propSprite;
}
