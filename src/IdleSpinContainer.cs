/*
 * Slides the wheel container between off-screen (y −1580) and its resting place over 0.6 s, then
 * reports which spin type finished and in which direction. ShowTweenPosition stores the type and
 * direction, and CreateTweenPosition adds a fresh TweenPosition that borrows the curve of the one
 * already on the object. When the slide ends, DestroyTween removes that tween and passes the
 * stored values to onContainerMoveEnd.
 */
using UnityEngine;
using System;

public class IdleSpinContainer : UnityEngine.MonoBehaviour
{
    public delegate void VoidDelegate(IdleSpin.IdleSpinType spinType, bool isShow);

    private IdleSpin.IdleSpinType _idleSpinType;

    private TweenPosition nowPosition;

    private bool _isShow;
    public IdleSpinContainer.VoidDelegate onContainerMoveEnd;

    private void Start()
    {
    }

    private void Update()
    {
    }

    public void ShowTweenPosition(bool isShow, IdleSpin.IdleSpinType spinType)
    {
        this._isShow = isShow;
        this._idleSpinType = spinType;
        this.CreateTweenPosition(isShow);
    }

    private void CreateTweenPosition(bool isShow)
    {
        TweenPosition component = base.gameObject.GetComponent<TweenPosition>();
        TweenPosition tweenPosition = base.gameObject.AddComponent<TweenPosition>();
        if (isShow)
        {
            tweenPosition.from = new Vector3(0f, -1580f, 0f);
            tweenPosition.to = new Vector3(0f, 0f, 0f);
        }
        else
        {
            tweenPosition.from = new Vector3(0f, 0f, 0f);
            tweenPosition.to = new Vector3(0f, -1580f, 0f);
        }
        tweenPosition.duration = 0.6f;
        // A TweenPosition must already be on this object, because only its curve is reused here.
        tweenPosition.animationCurve = component.animationCurve;
        tweenPosition.onFinished.Add(new EventDelegate(new EventDelegate.Callback(this.DestroyTween)));
        this.nowPosition = tweenPosition;
        tweenPosition.Play(true);
    }

    private void DestroyTween()
    {
        UnityEngine.Object.Destroy(this.nowPosition);
        // onContainerMoveEnd is called without a null check, so it must be set before a slide
        // ends; IdleSpinManager sets it in GetGameObjects.
        this.onContainerMoveEnd(this._idleSpinType, this._isShow);
    }
}
