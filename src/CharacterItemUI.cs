/*
 * Shows one character in a selection list and lets the player buy it or make it the active one.
 * Each money or character change works out a single display state from the character's level, its
 * active flag and the player's balance. That state sets the visuals and decides what a tap on the
 * card or its button does. SetupElement fills the static labels and computes the first state
 * before subscribing, and OnDestroy unsubscribes.
 */
using System;
using Entity.Game.Prop.item;
using Entity.Game.Prop;
using UnityEngine;

public class CharacterItemUI : BaseShaderItem
{

    [HideInInspector]
    public Character Info;

    public UILabel Name;
    public UILabel Cost;
    public UILabel Revenue;
    public UISprite SelectMark;
    public UISprite ItemBackground;
    public UISprite ButtonBackground;
    public UISprite Icon;

    public GameObject ActionButton;

    private const String Revenue_Templete = "[74f2ff]+{0} Coins/s  [ffffff]permanently";

    /// <summary>
    /// Holds the state last chosen by UpdateUIState; UnlockOrSwitch and OnUIStateChange both branch
    /// on it.
    /// </summary>
    private CharacterUIState UiState = CharacterUIState.UNKONWN;

    public void SetupElement()
    {
        UpdateInfoUI();
        UpdateRevenueUI();
        UpdateUIState();
        UIEventListener.Get(ActionButton).onClick = UnlockOrSwitch;

        GameManager.Instance.OnMoneyChanged += UpdateUIState;
        GameManager.Instance.OnCharacterChange += UpdateUIState;
    }

    void OnDestroy()
    {
        GameManager.Instance.OnMoneyChanged -= UpdateUIState;
        GameManager.Instance.OnCharacterChange -= UpdateUIState;
    }

    private void UpdateUIState()
    {
        // A level above zero means the character is owned; then only the active flag matters, not
        // money.
        if (Info.State.level > 0)
        {
            if (Info.State.active)
            {
                UiState = CharacterUIState.ACTIVE;
                // Tapping the card does nothing for the active character or one the player can't
                // afford; the button keeps UnlockOrSwitch, which returns early in those states.
                UIEventListener.Get(gameObject).onClick = null;
            }
            else
            {
                UiState = CharacterUIState.DISABLE;
                UIEventListener.Get(gameObject).onClick = UnlockOrSwitch;
            }
        }
        else if (GameManager.Instance.HasEnoughMoney(Info.CurrentCost()))
        {
            // Not owned: the balance against CurrentCost picks between buyable and too expensive.
            UiState = CharacterUIState.MONEY_ENOUGH;
            UIEventListener.Get(gameObject).onClick = UnlockOrSwitch;
        }
        else
        {
            UiState = CharacterUIState.MONEY_SHORT;
            UIEventListener.Get(gameObject).onClick = null;
        }

        OnUIStateChange();
    }

    public void UpdateRevenueUI()
    {
        Revenue.text = String.Format(Revenue_Templete, Info.CurrentRevenue().ToString());
    }

    private void UpdateInfoUI()
    {
        Name.text = Info.Name();
        Icon.spriteName = Info.IconSprite();
        Cost.text = Info.CurrentCost() + " &";
    }

    private void UnlockOrSwitch(GameObject gameObject)
    {
        switch (this.UiState)
        {
            case CharacterUIState.MONEY_SHORT:
                return;
            case CharacterUIState.MONEY_ENOUGH:
                // Buying also selects the character at once: unlock, then switch, then the full
                // light effect.
                GameManager.Instance.UnlockCharacter(Info);
                GameManager.Instance.SwitchCharacter(Info);
                showLight();
                break;
            case CharacterUIState.DISABLE:
                // An owned character only needs the switch, so only the icon flashes, without the
                // button light or scale pulse.
                GameManager.Instance.SwitchCharacter(Info);
                base.showIconLight();
                break;
            case CharacterUIState.ACTIVE:
                return;
            default:
                // Any other state value, including the initial UNKONWN, throws.
                throw new Exception("未定义的CharacterUIState");
        }
    }

    public void Save()
    {
    }

    /// <summary>
    /// Both owned states hide the button; only the active one shows the select mark and the
    /// selected background.
    /// </summary>
    private void OnUIStateChange()
    {
        switch (this.UiState)
        {
            case CharacterUIState.MONEY_SHORT:
                SelectMark.gameObject.SetActive(false);
                ActionButton.SetActive(true);
                ItemBackground.spriteName = "tab_item_bg";
                ButtonBackground.spriteName = "tab_item_upgrade_disable";
                break;
            case CharacterUIState.MONEY_ENOUGH:
                SelectMark.gameObject.SetActive(false);
                ActionButton.SetActive(true);
                ItemBackground.spriteName = "tab_item_bg";
                ButtonBackground.spriteName = "tab_item_upgrade_able";
                break;
            case CharacterUIState.DISABLE:
                SelectMark.gameObject.SetActive(false);
                ActionButton.SetActive(false);
                ItemBackground.spriteName = "tab_item_bg";
                break;
            case CharacterUIState.ACTIVE:
                SelectMark.gameObject.SetActive(true);
                ActionButton.SetActive(false);
                ItemBackground.spriteName = "tab_item_bg_select";
                break;
            default:
                throw new Exception("未定义的CharacterUIState");
        }
    }

}
