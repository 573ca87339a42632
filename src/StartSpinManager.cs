/*
 * Runs the wheel shown on entry. A click on the pointer tweens the wheel through a fixed rotation.
 * Update plays a tick sound for every 30 degrees passed. When the tween finishes it is destroyed
 * and a fly-coin panel is spawned. Each coin tick adds 50 to the title bar. When the last coin
 * lands, the whole object is destroyed after half a second and the native side is told the game
 * ended.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 一进来时候的转盘页面
/// 注意:初始状态根节点需要关闭，在合适的位置打开
/// </summary>
public class StartSpinManager : MonoBehaviour {

    public GameObject flyCoinPanel;


    public TitleBar TitleBar;

    //是否在旋转
    private bool _isRunning;

    private Dictionary<string, GameObject> _allObjects;
    private GameObject _wheelContainer;
    private TweenRotation _nowTweenRotation;
    private TweenRotation _handTweenRotation;
    private float _lastRotationZ;
    private int currentCoins = 0;

    void Start() {
        Singleton<SoundManager>.Instance.initStartSpin();
        gameObject.SetActive (true);
        // Children are looked up by name. Both "Spin" and "DonaldHand2" must exist under this
        // object, or the dictionary lookup throws.
        _allObjects = UiUtils.CollectAllGameObjects(gameObject);
        _wheelContainer = _allObjects["Spin"];
        _handTweenRotation = _allObjects ["DonaldHand2"].GetComponent<TweenRotation>();
    }

    public void changeUIShow(string needShow) {

        // Only the exact string "true" shows the page. Any other value, including null, hides
        // every child and the title bar.
        if ("true".Equals(needShow)) {
            for (int i = 0; i < gameObject.transform.childCount; i ++) {
                gameObject.transform.GetChild(i).gameObject.SetActive (true);
            }
            TitleBar.gameObject.SetActive (true);
            TitleBar.changeTitleBarLeftActive(false);
            // The coin count restarts from 0 here, to match currentCoins, which starts at 0.
            TitleBar.CoinValue.text = "0";
        } else {
            for (int i = 0; i < gameObject.transform.childCount; i ++) {
                gameObject.transform.GetChild(i).gameObject.SetActive (false);
            }
            TitleBar.gameObject.SetActive (false);
        }
    }

    void Update() {
        // localEulerAngles.z always lies in [0, 360), so crossing the wrap also ticks. For
        // example, going from 350 to 10 gives a difference of 340.
        if (Mathf.Abs(_wheelContainer.transform.localEulerAngles.z - _lastRotationZ) >= 30) {
            Singleton<SoundManager>.Instance.playSpinTick ();
            _lastRotationZ = _wheelContainer.transform.localEulerAngles.z;
        }
    }

    /// 点击指针开始旋转
    public void onSpinPinClick() {
        if (_isRunning) {
            return;
        }

        // -5580 degrees is 15.5 full turns over 10 seconds. The wheel therefore ends 180 degrees
        // from zero.
        WheelBeginToRotate(-5580, 10);

    }


    /// 创建补间动画让Wheel旋转
    /// rotate z方向需要旋转的量
    /// duration 动画的持续时间
    private void WheelBeginToRotate(int rotate, int duration) {
        _isRunning = true;
        // A fresh tween is added next to the existing one. The existing tween only lends its
        // curve, and the new one starts from the wheel's current angle so there is no jump.
        TweenRotation wheelTweenRotation = _wheelContainer.GetComponent<TweenRotation>();
        TweenRotation tweenRotation = _wheelContainer.AddComponent<TweenRotation>();
        tweenRotation.from = new Vector3(0, 0, wheelTweenRotation.transform.localEulerAngles.z);
        tweenRotation.to = new Vector3(0, 0, rotate);
        tweenRotation.duration = duration;
        tweenRotation.animationCurve = wheelTweenRotation.animationCurve;
        tweenRotation.onFinished.Add(new EventDelegate(DestroyTween));
        tweenRotation.Play(true);

        _nowTweenRotation = tweenRotation;
    }

    /// 销毁Tween
    private void DestroyTween() {
        _isRunning = false;
        Destroy(_nowTweenRotation);


        GameObject spinCoinPanelGo = GameObject.Instantiate (flyCoinPanel, transform, false);
        FlySpinCoins flyCoins = spinCoinPanelGo.GetComponent<FlySpinCoins>();
        Vector3 coinIconPosition = TitleBar.CoinIcon.transform.localPosition;
        // Coins fly from a fixed point near the wheel to the title bar coin icon's local position.
        flyCoins.createFlyCoins (-145, -351, coinIconPosition.x, coinIconPosition.y);

        flyCoins.onCoinFlyTick = OnCoinFlyTick; //压金币(上币)
        flyCoins.onCoinFlyEnd = FlyCoinsEnd; //金币动画结束了
    }

    private void OnCoinFlyTick() {
        // Each landed coin adds 50 to the displayed total.
        currentCoins = currentCoins + 50;
        TitleBar.CoinValue.text = currentCoins + "";
    }

    private void FlyCoinsEnd() {
        StartCoroutine(DelayAction(0.5f, () => {
            GameObject.Destroy(gameObject);
            Util.AppUnityBridge.Instance._GameEnd();
        }));
    }

    private IEnumerator DelayAction(float dTime, Action callback) {
        yield return new WaitForSeconds(dTime);
        callback();
    }
	
}
