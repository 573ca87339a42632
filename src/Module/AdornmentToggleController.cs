/*
 * Swaps an adornment's mask and light sprites and flashes the light. onAdornmentResChanged takes
 * one or two comma-separated sprite names. showLight shows the light, plays its tween, and keeps
 * one hide coroutine, restarting it on each call so that repeated calls keep the light on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Module
{
    public class AdornmentToggleController : MonoBehaviour
    {

        public GameObject mask;
        public GameObject light;

        List<TweenAlpha> _tweenAlphas = new List<TweenAlpha>();
        Coroutine _hideLight;

        public virtual void onAdornmentResChanged(string spriteName)
        {
            // "a" sets only the mask and "a,b" sets both; extra parts are ignored. The local named
            // light shadows the field, so the field is reached as this.light.
            string[] split = spriteName.Split(',');
            UISprite spirit = mask.GetComponent<UISprite>();
            UISprite light = this.light.GetComponent<UISprite>();
            if (null != spirit)
            {
                spirit.spriteName = split[0];
            }
            if (light != null && split.Length > 1)
            {
                light.spriteName = split[1];
            }
        }

        /// <summary>
        /// Adds a 0.5 s fade tween but plays the existing one, and 0.5 s after the last call it
        /// removes every added tween and hides the light.
        /// </summary>
        public void showLight()
        {
            light.SetActive(true);
            TweenAlpha tweenAlpha = light.GetComponent<TweenAlpha>();
            TweenAlpha newTweenAlpha = light.AddComponent<TweenAlpha>();
            newTweenAlpha.from = 1.0f;
            newTweenAlpha.to = 0.0f;
            newTweenAlpha.duration = 0.5f;
            // The light must already carry a TweenAlpha, whose curve is copied here and which is
            // the one played.
            newTweenAlpha.animationCurve = tweenAlpha.animationCurve;
            _tweenAlphas.Add(newTweenAlpha);
            tweenAlpha.PlayForward();
            // Stopping the earlier coroutine makes the 0.5 s hide count from the latest call.
            if (_hideLight != null) StopCoroutine(_hideLight);
            _hideLight = StartCoroutine(DelayAction(0.5f, () =>
            {
                if (null != _tweenAlphas)
                {
                    foreach (TweenAlpha ta in _tweenAlphas)
                    {
                        GameObject.Destroy(ta);
                    }
                }
                _tweenAlphas.Clear();
                light.SetActive(false);
            }));
        }


        private IEnumerator DelayAction(float dTime, Action callback)
        {
            yield return new WaitForSeconds(dTime);
            callback();
            yield break;
        }
    }
}
