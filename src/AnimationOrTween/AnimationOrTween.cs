/*
 * Enums for UI animation and tween playback: the input event that triggers it, the direction it
 * plays, and what happens to disabled targets before and after playing.
 */
using UnityEngine;

namespace AnimationOrTween
{
    public enum Trigger
    {
        OnClick,
        OnHover,
        OnPress,
        OnHoverTrue,
        OnHoverFalse,
        OnPressTrue,
        OnPressFalse,
        OnActivate,
        OnActivateTrue,
        OnActivateFalse,
        OnDoubleClick,
        OnSelect,
        OnSelectTrue,
        OnSelectFalse,
    };

    public enum Direction
    {
        Reverse = -1,
        Toggle = 0,
        Forward = 1,
    };

    public enum EnableCondition
    {
        DoNothing = 0,
        EnableThenPlay = 1,
        IgnoreDisabledState = 2,
    };

    /// <summary>
    /// The values carry the same signs as Direction, so -1 pairs with Reverse and 1 pairs with
    /// Forward.
    /// </summary>
    public enum DisableCondition
    {
        DisableAfterReverse = -1,
        DoNotDisable = 0,
        DisableAfterForward = 1,
    };
}
