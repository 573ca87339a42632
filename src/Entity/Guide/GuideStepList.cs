/*
 * Serializable step list that PanelGuide parses from JSON; each step gives comma-separated object
 * names to highlight, sprite names and x, y, z positions.
 */
using System.Collections.Generic;

namespace Entity.Guide
{
	[System.Serializable]
	public class GuideStepList
	{
		public List<GuideStep> guideSteps;
		[System.Serializable]
		public class GuideStep
		{
			public string highlightName;
			public string guidePerson;
			public bool needGuideMessage;
			public string guideMessageName;
			public List<int> guideMessagePosition;
			public List<int> guideHandPosition;
		}
	}
}
