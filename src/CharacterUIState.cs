/*
 * Display states; UNKONWN is -1, so MONEY_SHORT starts at 0.
 */
using Entity.Game;
using Module;
using UnityEngine;
using Libs.MoneyNumber;

enum CharacterUIState
{
    UNKONWN = -1,
    MONEY_SHORT,
    MONEY_ENOUGH,
    DISABLE,
    ACTIVE
}
