/*
 * Sets the two hand sprites from the first two comma-separated names. With fewer than two names
 * nothing changes, and extra parts are ignored.
 */
using System;
using Util;

namespace Module
{
    public class HandGroupController : AdornmentToggleController
    {
        public UISprite Hand1;
        public UISprite Hand2;

        public override void onAdornmentResChanged(string spriteName)
        {
            String[] param = spriteName.Split(',');
            if (param.Length < 2)
            {
                return;
            }

            Hand1.spriteName = param[0];
            Hand2.spriteName = param[1];
        }
    }
}
