/*
 * Applies a comma-separated skin string: the first part names the whole-area sprite, the second
 * the bottom area and the third the light's UISprite. Fewer than three parts change nothing.
 */
using UnityEngine;

namespace Module
{
    public class ChestToggleController : AdornmentToggleController
    {
        public UISprite BottomArea;
        public UISprite TotalArea;

        public override void onAdornmentResChanged(string spriteName)
        {
            string[] param = spriteName.Split(',');
            if (param.Length < 3)
            {
                return;
            }

            TotalArea.spriteName = param[0];
            BottomArea.spriteName = param[1];
            light.GetComponent<UISprite>().spriteName = param[2];
        }
    }
}
