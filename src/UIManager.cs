/*
 * Builds the scrolling item list for the business, character, decoration and consumption tabs, and
 * writes the money and diamond texts. A SwitchTo… call destroys the grid's children, empties the
 * lists and sets which currency the main label shows. A Setup…UIList call then creates one row per
 * entry, parents the rows under the grid, sets each one up and repositions the grid. GameManager
 * makes these calls in that order.
 */
using System.Collections.Generic;
using Module;
using Entity;
using FloatBtn;
using Entity.Game;
using Entity.Game.Base;
using UnityEngine;

public class UIManager : MonoBehaviour
{

    [Header("Top Ui")]
    public StatusDesc StatusDesc;
    public UILabel CurrentMoney;
    public TitleBar TitleBar;
    /// <summary>
    /// Buttons whose Save method GameManager.SaveData calls for good users.
    /// </summary>
    public List<BaseFloatBtn> FloatBtns;
   

    [Header("Prefab to Instantiate")]
    public GameObject BusinessUiElementPrefab;
    public GameObject CharacterUiElementPrefab;
    public GameObject DecorationUiElementPrefab;
    public GameObject ContainerUiPrefab;
    public GameObject ConsumptionUiPrefab;

    [Header("Containers for items")]
    public UIGrid TabItemsUiContainer;
    public UIScrollView ScrollView;

    [Header("Tab bar")]
    public TabBarController TabBarController;

    /// <summary>
    /// Appended after the number on the main label: COIN_TEXT in coin mode, DIAMOND_TEXT in diamond
    /// mode.
    /// </summary>
    const string COIN_TEXT = "&";
    const string DIAMOND_TEXT = "`";
    /// <summary>
    /// Chest entry of the business tab; ClearGridItem destroys its object but does not reset this
    /// field.
    /// </summary>
    ContainerItemUI containerUi;
    readonly List<BusinessItemUI> businessUIElements = new List<BusinessItemUI>();
    readonly List<CharacterItemUI> CharacterUIElements = new List<CharacterItemUI>();
    readonly List<DecorationItemUI> DecorationUIElements = new List<DecorationItemUI>();
    readonly List<ConsumptionItemUI> ConsumptionUIElements = new List<ConsumptionItemUI>();

    /// <summary>
    /// Decides which value the main label shows; UpdateMoneyText and UpdateDiamondText write the
    /// label only when it matches.
    /// </summary>
    CurrencyType CurrencyType = CurrencyType.Coin;

    public void UpdateMoneyText(Libs.MoneyNumber.MoneyNumber moneyNumber)
    {
        // The title bar shows coins in every mode.
        this.TitleBar.changeTitleBarCoinValue(moneyNumber.ToString());
        if (CurrencyType == CurrencyType.Coin)
        {
            this.CurrentMoney.text = moneyNumber + " " + COIN_TEXT;
        }
    }

    public void UpdateDiamondText(int diamondNumber)
    {
        if (CurrencyType == CurrencyType.Diamond)
        {
            this.CurrentMoney.text = diamondNumber + " " + DIAMOND_TEXT;
        }
    }

    public void SetupBusinessUIList(List<RevenueInfo> Infos, Container containerInfo)
    {
        // Null or empty input logs an error and builds nothing, leaving the grid as the switch
        // left it.
        if (Infos == null || Infos.Count == 0)
        {
            Debug.LogError("BusinessInfo List is Empty");
            return;
        }
        // The row lists are emptied only by ClearGridItem, so each Setup call expects a SwitchTo…
        // call before it.
        foreach (RevenueInfo info in Infos)
        {
            InstantizteBussinessUI(info);
        }
        // The chest entry is built after the business rows but parented first in
        // AssemblBusinessUI, so it comes first among the grid's children.
        InstantizteContainerUi(containerInfo);
        AssemblBusinessUI();
    }

    public void SetupCharacterUIList(List<Character> characters)
    {
        if (characters == null || characters.Count == 0)
        {
            Debug.LogError("Character List is Empty");
            return;
        }

        foreach (Character info in characters)
        {
            InstantizteCharacterUI(info);
        }
        AssembleCharacterUI();
    }

    public void SetupDecorationUIList(List<Decoration> decorations)
    {
        if (decorations == null || decorations.Count == 0)
        {
            Debug.LogError("Decoration List is Empty");
            return;
        }

        foreach (Decoration decoration in decorations)
        {
            InstantizteDecorationUI(decoration);
        }
        AssemblDecorationsUI();
    }

    public void SetupConsumptionUIList(List<BaseConsumption> consumptionables)
    {
        if (consumptionables == null || consumptionables.Count == 0)
        {
            Debug.LogError("Decoration List is Empty");
            return;
        }

        foreach (BaseConsumption consumption in consumptionables)
        {
            InstantzteConsumptionUI(consumption);
        }

        AssembleComsumptionUI();
    }

    void InstantizteDecorationUI(Decoration decoration)
    {
        // Created without a parent; the Assembl… step moves it under the grid once all rows exist.
        GameObject element = GameObject.Instantiate(DecorationUiElementPrefab);
        DecorationItemUI decorationUi = element.GetComponent<DecorationItemUI>();
        decorationUi.Info = decoration;
        DecorationUIElements.Add(decorationUi);
    }

    void AssemblDecorationsUI()
    {
        foreach (DecorationItemUI element in DecorationUIElements)
        {
            // Passing false keeps the prefab's local position, rotation and scale instead of
            // preserving its world placement under the grid.
            element.gameObject.transform.SetParent(TabItemsUiContainer.transform, false);
            element.SetupElement();
        }
        // Reposition lays out the rows now, and repositionNow asks the grid to do it again on its
        // next update.
        TabItemsUiContainer.Reposition();
        TabItemsUiContainer.repositionNow = true;
    }

    void InstantizteBussinessUI(RevenueInfo info)
    {
        GameObject element = GameObject.Instantiate(BusinessUiElementPrefab);
        BusinessItemUI businessUi = element.GetComponent<BusinessItemUI>();
        businessUi.Info = info;
        businessUIElements.Add(businessUi);
    }

    void InstantizteContainerUi(Container container)
    {
        GameObject element = GameObject.Instantiate(ContainerUiPrefab);
        ContainerItemUI containerUi = element.GetComponent<ContainerItemUI>();
        containerUi.Info = container;
        this.containerUi = containerUi;
    }

    void AssemblBusinessUI()
    {
        containerUi.gameObject.transform.SetParent(TabItemsUiContainer.transform, false);
        containerUi.SetupElement();

        foreach (BusinessItemUI element in businessUIElements)
        {
            element.gameObject.transform.SetParent(TabItemsUiContainer.transform, false);
            element.SetupElement();
        }
        TabItemsUiContainer.Reposition();
        TabItemsUiContainer.repositionNow = true;
    }

    void InstantizteCharacterUI(Character character)
    {
        GameObject element = GameObject.Instantiate(CharacterUiElementPrefab);
        CharacterItemUI characterUI = element.GetComponent<CharacterItemUI>();
        characterUI.Info = character;
        CharacterUIElements.Add(characterUI);
    }

    void AssembleCharacterUI()
    {
        foreach (CharacterItemUI element in CharacterUIElements)
        {
            element.gameObject.transform.SetParent(TabItemsUiContainer.transform, false);
            element.SetupElement();
        }
        TabItemsUiContainer.Reposition();
        TabItemsUiContainer.repositionNow = true;
    }

    void InstantzteConsumptionUI(BaseConsumption consumption)
    {
        GameObject element = GameObject.Instantiate(ConsumptionUiPrefab);
        ConsumptionItemUI consumptionUi = element.GetComponent<ConsumptionItemUI>();
        consumptionUi.CurConsumption = consumption;
        ConsumptionUIElements.Add(consumptionUi);
    }

    void AssembleComsumptionUI()
    {
        foreach (ConsumptionItemUI element in ConsumptionUIElements)
        {
            element.gameObject.transform.SetParent(TabItemsUiContainer.transform, false);
            element.SetupElement();
        }
        TabItemsUiContainer.Reposition();
        TabItemsUiContainer.repositionNow = true;
    }

    public void SwitchToBusiness()
    {
        ClearGridItem();
        CurrencyType = CurrencyType.Coin;

    }

    public void SwitchToCharactor()
    {
        ClearGridItem();

        CurrencyType = CurrencyType.Coin;
    }

    public void SwitchToDecoration()
    {
        ClearGridItem();

        CurrencyType = CurrencyType.Coin;
    }

    public void SwitchToConsumption()
    {
        ClearGridItem();

        // Consumption is the only tab whose main label shows diamonds.
        CurrencyType = CurrencyType.Diamond;
    }

    void ClearGridItem()
    {
        // The lists are emptied before their objects are destroyed.
        businessUIElements.Clear();
        CharacterUIElements.Clear();
        DecorationUIElements.Clear();
        ConsumptionUIElements.Clear();
        // NGUITools.Destroy unparents each child before destroying it, so childCount drops on
        // every pass and the loop ends.
        Transform table = TabItemsUiContainer.transform;
        while (table.childCount > 0) NGUITools.Destroy(table.GetChild(0).gameObject);
    }

    /// <summary>
    /// This only affects the business items and the chest entry, and it has nothing to do after
    /// switching to another tab.
    /// </summary>
    public void RefreshCanBuyStatus()
    {
        // Unity's bool conversion is false for a destroyed or never-created entry, so a chest
        // entry destroyed by a switch is skipped.
        if (containerUi) containerUi.RefreshCanBuyStatus();
        foreach (BusinessItemUI element in businessUIElements)
        {
            element.RefreshCanBuyStatus();
        }
    }
}
