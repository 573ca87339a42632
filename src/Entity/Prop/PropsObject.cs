/*
 * Serializable wrapper holding a list of PropInfo entries as one object.
 */
using System;
using System.Collections.Generic;

namespace Entity.Prop
{

	[System.Serializable]
	public class PropsObject
	{
		public List<PropInfo> PropList ;
	}
}
