/*
 * Serializable wrapper giving a JSON object a list of GamePackage entries.
 */
using System;
using System.Collections.Generic;

namespace Entity.Prop
{
	[System.Serializable]
	public class GamePackageContainer
	{
		public List<GamePackage> GamePackages;
	}
}
