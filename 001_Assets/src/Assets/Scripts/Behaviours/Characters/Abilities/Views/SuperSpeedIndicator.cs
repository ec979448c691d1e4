/*
 * Shows the super speed charge as a fill bar that fades in once ChargeState exceeds 0.1 and fades
 * out otherwise. Start hides every child sprite and remembers its alpha, and Update eases each
 * alpha toward that value or toward zero.
 */
using System.Linq;
using Assets.Scripts.Behaviours.Characters.Abilities.Action;
using Assets.Scripts.Behaviours.Characters.GarbebexCharacter;
using UnityEngine;

namespace Assets.Scripts.Behaviours.Characters.Abilities.Views
{
    public class SuperSpeedIndicator : MonoBehaviour
    {
        private const float ShownThreshold = 0.1f;
        public SpriteRenderer Fill;
        private SpriteRenderer[] _renderers;
        private float[] _defaultAlphas;
        private SuperSpeedAbility _superSpeed;
        private float _fillYScale;

        void Start()
        {
            _superSpeed = (SuperSpeedAbility) GetComponentInParent<BaseCharacterBehaviour>()
                .GetAbilityScript(CharacterAbilityTypes.SuperSpeed);

            _renderers = GetComponentsInChildren<SpriteRenderer>();
            _defaultAlphas = _renderers.Select(x => x.color.a).ToArray();
            // This is the full height of the fill, which the bar is scaled against.
            _fillYScale = Fill.size.y;


            foreach (var sp in _renderers)
            {
                var color = sp.color;
                color.a = 0;
                sp.color = color;
            }
        }

        void Update()
        {
            var chargeState = _superSpeed.ChargeState;

            if (chargeState > ShownThreshold)
            {
                var size = Fill.size;
                var localPos = Fill.transform.localPosition;
                // The height follows the charge, and the bar is lowered by half of the missing
                // height. Example: a charge of 0.5 with a full height of 2 gives a height of 1 and
                // y of -0.5.
                size.y = Mathf.Clamp(chargeState, ShownThreshold, 1.0f) * _fillYScale;
                localPos.y = -(1 - chargeState) * (_fillYScale / 2);
                Fill.size = size;
                Fill.transform.localPosition = localPos;
            }

            for (int i = 0; i < _renderers.Length; i++)
            {
                var sp = _renderers[i];
                var color = sp.color;
                // At 60 frames per second, each step closes about a sixth of the gap. The fill
                // keeps its last size while fading out.
                color.a = Mathf.Lerp(color.a, chargeState > ShownThreshold ? _defaultAlphas[i] : 0f, Time.deltaTime * 10.0f);
                sp.color = color;
            }

        }
    }
}
