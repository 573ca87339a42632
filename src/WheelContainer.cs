/*
 * Turns the wheel with a temporary TweenRotation and plays a tick sound as it goes.
 * WheelBeginToRotate ignores calls while _isRunning is set; otherwise it tweens from the current z
 * angle to the absolute target, copying the curve of the TweenRotation already on the object.
 * DestroyTween removes that tween and calls onIdleSpinEnd. _isRunning is not cleared here, so the
 * owner has to reset it.
 */
using System;

public class WheelContainer : UnityEngine.MonoBehaviour
{
    public delegate void VoidDelegate();

    private TweenRotation _nowTweenRotation;

    [UnityEngine.HideInInspector]
    public bool _isRunning;

    public WheelContainer.VoidDelegate onIdleSpinEnd;

    private float _lastRotationZ;

    public void WheelBeginToRotate(int rotate,int duration)
    {
        if(_isRunning)
        {
            return;
        }
		_isRunning = true;
        TweenRotation component = base.gameObject.GetComponent<TweenRotation>();
        TweenRotation tweenRotation = base.gameObject.AddComponent<TweenRotation>();
        tweenRotation.from = new UnityEngine.Vector3(0f, 0f, component.transform.localEulerAngles.z);
        tweenRotation.to = new UnityEngine.Vector3(0f, 0f, (float)rotate);
        // duration is in the tween's own units; IdleSpinManager passes 7.
        tweenRotation.duration = duration;
        tweenRotation.animationCurve = component.animationCurve;
        tweenRotation.onFinished.Add(new EventDelegate(new EventDelegate.Callback(this.DestroyTween)));
        tweenRotation.Play(true);
        this._nowTweenRotation = tweenRotation;
    }

    private void DestroyTween()
    {
        UnityEngine.Object.Destroy(this._nowTweenRotation);
        onIdleSpinEnd();
    }

    private void Update()
    {
        // Ticks each time the angle has moved 30° since the last tick. localEulerAngles.z stays
        // within 0–360, so crossing 0 shows up as a jump of nearly 360 and also ticks.
        if (UnityEngine.Mathf.Abs(transform.localEulerAngles.z - _lastRotationZ) >= 30f)
        {
            Singleton<SoundManager>.Instance.playSpinTick();
            _lastRotationZ = transform.localEulerAngles.z;
        }
    }
}
