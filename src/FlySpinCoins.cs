/*
 * Spawns a stream of coin sprites that each tween from one point to another, reports every
 * arrival, and removes itself after the last one. createFlyCoins starts a self-restarting
 * coroutine that instantiates one coin every 0.1 s. Each coin's TweenPosition calls
 * onTweenPostionEnd when it finishes, which fires onCoinFlyTick and counts arrivals. When the
 * count reaches coinsCount, a 0.2 s delay destroys the coins and their tweens, fires onCoinFlyEnd
 * and destroys this object. Both delegates are read when a coin arrives, not when it is created,
 * so a caller can set them right after createFlyCoins returns.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class FlySpinCoins : MonoBehaviour
{
    public delegate void VoidDelegate();
    public GameObject FlySpinCoin;
    /// <summary>
    /// Sets both how many coins are spawned and how many arrivals end the effect; IdleSpinManager
    /// divides its reward by 20 per tick so that the 20 ticks add up to the whole reward.
    /// </summary>
    private int coinsCount = 20;
    private int currentCoinCount;
    private List<GameObject> flyCoinList;

    private List<TweenPosition> tweenList;

    public FlySpinCoins.VoidDelegate onCoinFlyEnd = null;

    public FlySpinCoins.VoidDelegate onCoinFlyTick = null;

    public void createFlyCoins(float startX, float startY, float endX, float endY)
    {
        Singleton<SoundManager>.Instance.playCoinAppear();
        this.flyCoinList = new List<GameObject>();
        this.tweenList = new List<TweenPosition>();
        // The first coin is created at once, inside this call, and the rest follow 0.1 s apart, so
        // 20 coins start at 0, 0.1 … 1.9 s.
        this.StartCoroutine(this.RepeatAction(0.1f, coinsCount, delegate
        {

            GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(FlySpinCoin, transform, false);
            this.flyCoinList.Add(gameObject);
            TweenPosition component = gameObject.GetComponent<TweenPosition>();
            component.from = new Vector3(startX, startY, 0f);
            component.to = new Vector3(endX, endY, 0f);
            component.SetOnFinished(new EventDelegate(new EventDelegate.Callback(this.onTweenPostionEnd)));
            this.tweenList.Add(component);
            component.PlayForward();
            return;
        }, delegate
        {
            return;
        }));
    }

    private void onTweenPostionEnd()
    {
        if (this.onCoinFlyTick != null)
        {
            this.onCoinFlyTick();
        }
        this.currentCoinCount++;
        // currentCoinCount is only ever incremented, so this equality holds on exactly one arrival
        // and the teardown runs once.
        if (this.currentCoinCount == this.coinsCount)
        {
            this.StartCoroutine(this.DelayAction(0.2f, delegate
            {
                UnityEngine.Debug.Log("end");
                foreach (GameObject current in this.flyCoinList)
                {
                    UnityEngine.Object.Destroy(current);
                }
                foreach (TweenPosition current2 in this.tweenList)
                {
                    UnityEngine.Object.Destroy(current2);
                }
                if (this.onCoinFlyEnd != null)
                {
                    this.onCoinFlyEnd();
                }
                UnityEngine.Object.Destroy(base.gameObject);
                return;
            }));
        }
    }

    /// <summary>
    /// Counts down by starting a fresh copy of itself after each wait rather than looping. With
    /// count 20 it calls callback1 on 20, 19 … 1, and the copy started with 0 calls callback2 once.
    /// </summary>
    private IEnumerator RepeatAction(float dTime, int count, Action callback1, Action callback2)
    {
        int num;
        count = (num = count) - 1;
        if (num > 0)
        {
            callback1();
            yield return new WaitForSeconds(dTime);
            this.StartCoroutine(this.RepeatAction(dTime, count, callback1, callback2));
        }
        else
        {
            callback2();
        }
        yield break;
    }

    private IEnumerator DelayAction(float dTime, Action callback)
    {
        yield return new WaitForSeconds(dTime);
        callback();
        yield break;
    }
}
