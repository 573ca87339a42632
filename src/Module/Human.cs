/*
 * One character body among several. A Character change shows only the Human whose CharacterName
 * equals the new name, and Glasses and Hat changes toggle those parts on a case-insensitive
 * "true". showLight briefly flashes the light on the current character.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Module
{
    public class Human : MonoBehaviour
    {
        public GameObject Hat;
        public string CharacterName;
        public GameObject Glasses;
        public GameObject Light;
        private string currentParam;

        public void OnCharacterDecorationChanged(string type, string param)
        {
            // Only a character change sets currentParam, so showLight still matches the name after
            // a Glasses or Hat change.
            switch (type)
            {
                case "Character":
                    currentParam = param;
                    gameObject.SetActive(CharacterName.Equals(param));
                    break;
                case "Glasses":
                    // Any value other than "true", in any case, hides the part, and other type
                    // strings are ignored.
                    Glasses.SetActive(param.ToUpper().Equals("TRUE"));
                    break;
                case "Hat":
                    Hat.SetActive(param.ToUpper().Equals("TRUE"));
                    break;
            }
        }

        public void showLight()
        {
            if (CharacterName.Equals(currentParam))
            {
                Light.SetActive(true);
                TweenAlpha tweenAlpha = Light.GetComponent<TweenAlpha>();
                tweenAlpha.PlayForward();
                // The light plays its fade and is hidden again after 0.4 seconds.
                StartCoroutine(DelayAction(0.4f, () => { Light.SetActive(false); }));
            }
        }

        IEnumerator DelayAction(float dTime, System.Action callback)
        {
            yield return new WaitForSeconds(dTime);
            callback.Invoke();
        }
    }
}
