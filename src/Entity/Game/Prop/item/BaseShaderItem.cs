/*
 * Adds tap feedback for shop list items: a brief flash over the icon, a flash over the button and
 * a small scale pulse of the button. Each flash turns its light object on, adds a temporary alpha
 * tween that copies the curve of the light's own tween, and plays that own tween. After a delay,
 * run as a coroutine, it destroys the added tweens and hides the light. showLight runs both
 * flashes, and the pulse comes with the button flash.
 */
using System.Collections;
using UnityEngine;
using System;
using System.Collections.Generic;
using DG.Tweening;

namespace Entity.Game.Prop.item
{

    public class BaseShaderItem : MonoBehaviour
    {
        public GameObject Btn;

        public GameObject IconLight, BtnLight;
        
        /// <summary>
        /// Tweens added per flash, kept so the delayed cleanup can destroy them; one cleanup
        /// removes all added so far, including those from quick repeated taps.
        /// </summary>
        private List<TweenAlpha> _tweenAlphas = new List<TweenAlpha>();
        private List<TweenAlpha> _btnTweenAlphas = new List<TweenAlpha>();

        protected void showIconLight()
        {
            if (IconLight != null)
            {
                IconLight.SetActive(true);

                TweenAlpha originTA = IconLight.GetComponent<TweenAlpha>();
                TweenAlpha dymTA = IconLight.AddComponent<TweenAlpha>();
                dymTA.from = 0;
                dymTA.to = 0.6f;
                dymTA.duration = 0.3f;
                // The light object must already carry a TweenAlpha; its curve is copied.
                dymTA.animationCurve = originTA.animationCurve;
                _tweenAlphas.Add(dymTA);
                originTA.PlayForward();
                // The icon light hides after 0.2 s, before the 0.3 s added tween would finish.
                StartCoroutine(DelayAction(0.2f, () =>
                {
                    if (_tweenAlphas != null)
                    {
                        foreach (var tweenAlpha in _tweenAlphas)
                        {
                            Destroy(tweenAlpha);
                        }
                    }
                    // The button light keeps its own list, so this cleanup leaves its tween alone.
                    _tweenAlphas.Clear();
                    IconLight.SetActive(false);
                }));
            }
        }
        protected void showBtnLight()
        {
            if (BtnLight != null)
            {
                BtnLight.SetActive(true);

                TweenAlpha originTA = BtnLight.GetComponent<TweenAlpha>();
                TweenAlpha dymTA = BtnLight.AddComponent<TweenAlpha>();
                dymTA.from = 0.6f;
                dymTA.to = 0;
                dymTA.duration = 0.3f;
                dymTA.animationCurve = originTA.animationCurve;
                _btnTweenAlphas.Add(dymTA);
                originTA.PlayForward();
                // The button light hides after 0.4 s, after its 0.3 s fade from 0.6 to 0.
                StartCoroutine(DelayAction(0.4f, () =>
                {
                    if (_btnTweenAlphas != null)
                    {
                        foreach (var tweenAlpha in _btnTweenAlphas)
                        {
                            Destroy(tweenAlpha);
                        }
                    }
                    _btnTweenAlphas.Clear();
                    BtnLight.SetActive(false);
                }));
            }
            showScale();
        }


        protected void showLight()
        {
            showIconLight();
            showBtnLight();
        }

        IEnumerator DelayAction(float dTime, Action callback)
        {
            yield return new WaitForSeconds(dTime);
            callback();
        }

        private void showScale()
        {
            if (Btn != null)
            {
                Sequence sequence = DOTween.Sequence();
                // Two 0.1 s steps: up to 1.01, then down to 0.99.
                sequence.Append(Btn.transform.DOScale(1.01f, 0.1f)).Append(Btn.transform.DOScale(0.99f, 0.1f));
            }
        }
    }


}
