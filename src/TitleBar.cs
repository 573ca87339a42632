/*
 * Controls the title bar. Its left button acts as either a settings button or a back button,
 * depending on its sprite. The bar also shows the coin count and slides up or down with a position
 * tween.
 */
using UnityEngine;

/// <summary>
/// 标题栏组件
/// </summary>
public class TitleBar : MonoBehaviour {

    public delegate void onTitleBarLeftClick();

    public GameObject Left;
    public UILabel CoinValue;
    public GameObject CoinIcon;

    public onTitleBarLeftClick OnTitleBarLeftClick;

    void Start() {
        if (GameManager.Instance != null) {
            // GameManager may be absent, for example on the start wheel. In that case the sprite
            // keeps its scene value.
            changeTitleBarLeft(GameManager.Instance.isGoodUser());
        }
        Left.GetComponent<UIEventListener>().onClick = TitleBarLeftClick;
    }

    void TitleBarLeftClick(GameObject go) {
        // The sprite name decides the action, so changeTitleBarLeft also changes what a click
        // does. On a back sprite, the spin panel quits the native activity, and other panels call
        // the registered callback.
        if ("home_pic_setting".Equals(Left.GetComponent<UISprite>().spriteName)) {
            Util.AppUnityBridge.Instance._TrackCustomeEvent("donald", "good_click", "setting");
            Util.AppUnityBridge.Instance._GoToSetting();
        } else if (GameManager.Instance.CurrentPanel == PanelConstantUtil.SpinPart) {
            Util.AppUnityBridge.Instance._TrackCustomeEvent("donald", "money_click", "back");
            Util.AppUnityBridge.Instance._QuitUnityActivity();
        } else if (OnTitleBarLeftClick != null) {
            OnTitleBarLeftClick();
        }
    }

    public void changeTitleBarLeft(bool isSetting) {
        Left.GetComponent<UISprite>().spriteName = isSetting ? "home_pic_setting" : "back";
    }

    public void changeTitleBarCoinValue(string value) {
        CoinValue.text = value;
    }

    public void changeTitleBarLeftActive(bool active) {
        Left.SetActive(active);
    }

    public void showTitleBar() {
        CreateTweenPostion(false);
    }

    public void hideTitleBar() {
        CreateTweenPostion(true);
    }

    private void CreateTweenPostion(bool isUp) {
        TweenPosition tweenPosition = GetComponent<TweenPosition>();
        tweenPosition.from = transform.localPosition;
        // Each call moves 400 units from the current position, not from a stored origin. Calling
        // hideTitleBar twice leaves the bar 800 units up.
        tweenPosition.to = isUp ? transform.localPosition + new Vector3(0, 400, 0) : transform.localPosition - new Vector3(0, 400, 0);
        tweenPosition.PlayForward();
    }
}
