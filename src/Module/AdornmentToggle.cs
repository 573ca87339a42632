/*
 * Holds the serialized UnityEvents that adornment and shader listeners are wired to in the
 * inspector. Sprite-change events carry a sprite-name string, the decoration event carries two
 * strings, the applied event carries a bool, and the shader events carry nothing. No code here
 * invokes them; the class only holds them so other components can raise them.
 */
namespace Module
{
    using System;
    using Libs.MoneyNumber;
    using UnityEngine;
    using UnityEngine.Events;

    public class AdornmentToggle : MonoBehaviour
    {
        /// <summary>
        /// Each event type is a concrete non-generic subclass marked Serializable, because Unity's
        /// serializer needs concrete UnityEvent types to store listeners and show them in the
        /// inspector.
        /// </summary>
        [Serializable]
        public class AdornmentSpriteChangedEvent : UnityEvent<string>
        {
        }

        [Serializable]
        public class CharacterDecorationEvent : UnityEvent<string, string>
        {
        }

        [Serializable]
        public class AdornmentAppliedEvent : UnityEvent<bool>
        {
        }

        [Serializable]
        public class ShowShaderEvent : UnityEvent
        {
        }


        [SerializeField]
        public AdornmentSpriteChangedEvent onHammerSpriteChanged = new AdornmentSpriteChangedEvent();

        [SerializeField]
        public AdornmentSpriteChangedEvent onMinerSpriteChanged = new AdornmentSpriteChangedEvent();

        [SerializeField]
        public AdornmentSpriteChangedEvent onChestSpriteChanged = new AdornmentSpriteChangedEvent();

        [SerializeField]
        public AdornmentSpriteChangedEvent onDeskSpriteChanged = new AdornmentSpriteChangedEvent();

        [SerializeField]
        public AdornmentSpriteChangedEvent onHandChanged = new AdornmentSpriteChangedEvent();

        [SerializeField]
        public CharacterDecorationEvent onCharacterDecorationChanged = new CharacterDecorationEvent();

        [SerializeField]
        public AdornmentAppliedEvent onCatApplied = new AdornmentAppliedEvent();

        [SerializeField]
        public AdornmentSpriteChangedEvent onBackgroundSpriteChanged = new AdornmentSpriteChangedEvent();

        [SerializeField, Header("Shader Toggle")]
        public ShowShaderEvent showChestShader = new ShowShaderEvent();

        [SerializeField]
        public ShowShaderEvent showMinerShader = new ShowShaderEvent();

        [SerializeField]
        public ShowShaderEvent showHammerShader = new ShowShaderEvent();

        [SerializeField]
        public ShowShaderEvent showDeskShader = new ShowShaderEvent();

        [SerializeField]
        public ShowShaderEvent showHumanShader = new ShowShaderEvent();

        [SerializeField]
        public ShowShaderEvent showPetShader = new ShowShaderEvent();
    }
}
