/*
 * Lets the player choose how many levels each upgrade buys. Exactly one of the toggles stays
 * selected. The choice is written to GameManager.GlobalUpgradeInterval, and the buy-status display
 * is refreshed. The quick-buy button opens and closes the option panel by swapping its own click
 * handler, and choosing an option closes the panel after 0.3 seconds.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using UI;

namespace UI {
    public class QuickBuyBar : MonoBehaviour {
        public List<UIToggle> UiToggles;
        public GameObject QuickBuyButton;
        public GameObject BuyMore;
        private const string  Level_Up_Templete = "BUY {0}";
        public UILabel BuyMoreDesc;

        private UIToggle chooseToggle;

        void Start() {
            UIEventListener.Get(QuickBuyButton).onClick = QuickBuyButtonClicked;
            foreach (UIToggle uiToggle in UiToggles) {
                // The delegate is bound by the method name "OnValueChanged", with the toggle as
                // its parameter. Renaming that method breaks the binding without a compile error.
                EventDelegate eventDelegate = new EventDelegate(this, "OnValueChanged");
                eventDelegate.parameters[0] = new EventDelegate.Parameter(uiToggle);
                uiToggle.onChange.Add(eventDelegate);
            }
        }

        void QuickBuyButtonClicked(GameObject gameObject) {
            BuyMore.SetActive(true);
            // The next click hides the panel, so the button acts as an open/close switch.
            UIEventListener.Get(QuickBuyButton).onClick = hideQuickBuyButton;
        }

        void hideQuickBuyButton(GameObject go) {
            BuyMore.SetActive(false);
            UIEventListener.Get(QuickBuyButton).onClick = QuickBuyButtonClicked;
        }

        public void OnValueChanged(UIToggle uiToggle) {
            // If the current choice was just switched off, it is forced back on and the panel
            // closes. This means the selection can never become empty.
            if (chooseToggle == uiToggle) {
                foreach (UIToggle withChooseToggle in UiToggles) {
                    if (withChooseToggle == chooseToggle) {
                        withChooseToggle.value = true;
                        BuyMore.SetActive(false);
                        UIEventListener.Get(QuickBuyButton).onClick = QuickBuyButtonClicked;
                        return;
                    }
                }
            }
            if (uiToggle.value) {
                // chooseToggle is set before the others are turned off. The onChange calls those
                // trigger then see a toggle that is neither the choice nor newly on, and so do
                // nothing.
                chooseToggle = uiToggle;
                foreach (UIToggle toggle in UiToggles) {
                    if (toggle != chooseToggle) {
                        toggle.value = false;
                    }
                }
                switch (uiToggle.name) {
                    case "x1":
                        GameManager.Instance.GlobalUpgradeInterval = 1;
                        break;
                    case "x10":
                        GameManager.Instance.GlobalUpgradeInterval = 10;
                        break;
                    case "x100":
                        GameManager.Instance.GlobalUpgradeInterval = 100;
                        break;
                    case "Max":
                        // "Max" is stored as -1. A toggle with any other name leaves the interval
                        // unchanged.
                        GameManager.Instance.GlobalUpgradeInterval = -1;
                        break;
                }
                // The toggle's name is shown as is, for example "BUY x10".
                BuyMoreDesc.text = string.Format(Level_Up_Templete, uiToggle.name);
                GameManager.Instance.UiManager.RefreshCanBuyStatus();
                StartCoroutine(DelayAction(0.3f, () => {
                    BuyMore.SetActive(false);
                    UIEventListener.Get(QuickBuyButton).onClick = QuickBuyButtonClicked;
                }));
            }
        }

        IEnumerator DelayAction(float dTime, Action callback) {
            yield return new WaitForSeconds(dTime);
            callback();
        }
    }
}
