/*
 * Applies a comma-separated theme string: a top sprite name, a bottom colour, a "1" flag that
 * shows envBrick, and an optional colour for every envBrick child. Strings with fewer than three
 * parts change nothing.
 */
using System;
using Util;

namespace Module
{
    public class BackgroundToggleController : AdornmentToggleController
    {
        public UISprite topBg;
        public UISprite bottomBg;
        public UnityEngine.GameObject envBrick;

        public override void onAdornmentResChanged(string spriteName)
        {
            String[] param = spriteName.Split(',');
            if (param.Length < 3)
            {
                return;
            }

            topBg.spriteName = param[0];
            bottomBg.color = ColorUtils.HexToColor(param[1]);
            envBrick.SetActive("1".Equals(param[2]));
            // The fourth part is read only when the bricks are shown, and each child must carry a
            // UISprite.
            if ("1".Equals(param[2]) && param.Length > 3)
            {
                for (int i = 0; i < envBrick.transform.childCount; i++)
                {
                    envBrick.transform.GetChild(i).GetComponent<UISprite>().color = ColorUtils.HexToColor(param[3]);
                }
            }
        }
    }
}
