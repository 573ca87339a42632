/*
 * Drives a four-tab bar. A click on any tab sprite calls SelectTab with that tab's zero-based
 * index. SelectTab sets only the chosen tab to its active sprite and tells GameManager to switch
 * to the matching view. Start wires the click handlers and opens index 3 without the tap sound.
 * Every SelectTab call logs a tab_click event through AppUnityBridge, even a repeat click on the
 * current tab.
 */
using UnityEngine;
using Util;

public class TabBarController : MonoBehaviour
{
    public UISprite Tab1;
    public UISprite Tab2;
    public UISprite Tab3;
    public UISprite Tab4;

    const string SPRITE_TAB_1_IDLE = "tab_1_idle";
    const string SPRITE_TAB_1_ACTIVE = "tab_1_active";
    const string SPRITE_TAB_2_IDLE = "tab_2_idle";
    const string SPRITE_TAB_2_ACTIVE = "tab_2_active";
    const string SPRITE_TAB_3_IDLE = "tab_3_idle";
    const string SPRITE_TAB_3_ACTIVE = "tab_3_active";
    const string SPRITE_TAB_4_IDLE = "tab_4_idle";
    const string SPRITE_TAB_4_ACTIVE = "tab_4_active";


    /// <summary>
    /// -1 means no tab has been chosen yet, so the first SelectTab call always reaches the switch.
    /// </summary>
    int currentIndex = -1;

    /// <summary>
    /// Keeps the tap sound off for the selection made in Start; it is cleared after the first call.
    /// </summary>
    bool isFirstSelect = true;

    // Use this for initialization
    void Start()
    {
        UIEventListener.Get(Tab1.gameObject).onClick = ClickTab1;
        UIEventListener.Get(Tab2.gameObject).onClick = ClickTab2;
        UIEventListener.Get(Tab3.gameObject).onClick = ClickTab3;
        UIEventListener.Get(Tab4.gameObject).onClick = ClickTab4;

        SelectTab(3);
    }

    public void SelectTab(int tabIndex)
    {
        // The event value is "tab" plus the zero-based index, so the fourth tab logs "tab3".
        AppUnityBridge.Instance._TrackCustomeEvent("donald", "tab_click", "tab" + tabIndex);
        if (!isFirstSelect)
        {
            SoundManager.Instance.playTapChange();
        }
        isFirstSelect = false;
        // Reselecting the shown tab returns here, after tracking and sound, so GameManager does
        // not switch again.
        if (tabIndex == currentIndex)
        {
            return;
        }
        // All four tabs are reset to idle first, so exactly one ends up active for an index from 0
        // to 3.
        Tab1.spriteName = SPRITE_TAB_1_IDLE;
        Tab2.spriteName = SPRITE_TAB_2_IDLE;
        Tab3.spriteName = SPRITE_TAB_3_IDLE;
        Tab4.spriteName = SPRITE_TAB_4_IDLE;

        // An index outside 0..3 leaves every tab idle and calls no switch, but is still stored as
        // currentIndex.
        switch (tabIndex)
        {
            case 0:
                Tab1.spriteName = SPRITE_TAB_1_ACTIVE;
                GameManager.Instance.SwitchToCharactor();
                break;
            case 1:
                Tab2.spriteName = SPRITE_TAB_2_ACTIVE;
                GameManager.Instance.SwitchToBusiness();
                break;
            case 2:
                Tab3.spriteName = SPRITE_TAB_3_ACTIVE;
                GameManager.Instance.SwitchToDecoration();
                break;
            case 3:
                Tab4.spriteName = SPRITE_TAB_4_ACTIVE;
                GameManager.Instance.SwitchToConsumption();
                break;
        }

        currentIndex = tabIndex;
    }

    public void ClickTab1(GameObject obj)
    {
        SelectTab(0);
    }

    public void ClickTab2(GameObject obj)
    {
        SelectTab(1);
    }


    public void ClickTab3(GameObject obj)
    {
        SelectTab(2);
    }


    public void ClickTab4(GameObject obj)
    {
        SelectTab(3);
    }
}
