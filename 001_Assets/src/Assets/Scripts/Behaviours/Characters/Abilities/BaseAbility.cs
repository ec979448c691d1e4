/*
 * Base for character abilities. Awake caches the game controller, the character behaviour on the
 * same object and the input player. SetRelatedPhysics switches the abilities listed in
 * RelatedAbilities on or off together.
 */
using System.Linq;
using Assets.Scripts.Behaviours.Characters.Abilities.Action;
using Assets.Scripts.Behaviours.Characters.GarbebexCharacter;
using Assets.Scripts.Controllers.Common;
using Assets.Scripts.Controllers.Game;
using Assets.Scripts.Controllers.Input;
using Rewired;
using UnityEngine;

namespace Assets.Scripts.Behaviours.Characters.Abilities
{
    [RequireComponent(typeof(BaseCharacterBehaviour))]
    public abstract class BaseAbility : MonoBehaviour
    {
        public BaseAbility[] RelatedAbilities; //Related physics abilities
        protected GameController _gameController;
        protected BaseCharacterBehaviour _baseCharacterBehaviour;
        protected Player _playerInput;

        protected virtual void Awake()
        {
            _gameController = Garbebex.Instance.GameController;
            // RequireComponent makes sure this component is present on the object.
            _baseCharacterBehaviour = transform.GetComponent<BaseCharacterBehaviour>();
            _playerInput = InputController.Instance.PlayerInput;
        }

        protected virtual void Update()
        {
        }

        protected virtual void FixedUpdate()
        {
        }

        /// <summary>
        /// Disabling always disables, but enabling turns an ability on only if its AbilityStates
        /// entry is missing or true. A JumpAbility is always set to isEnabled, and its state
        /// decides only whether it may double jump.
        /// </summary>
        protected virtual void SetRelatedPhysics(bool isEnabled)
        {
            foreach (var relatedPhysic in RelatedAbilities)
            {
                var charAbilityState = _baseCharacterBehaviour.AbilityStates.Values.ToList()
                    .Find(abs => abs.GetBaseAbility() == relatedPhysic);

                if (relatedPhysic is JumpAbility)
                {
                    relatedPhysic.enabled = isEnabled;
                    ((JumpAbility) relatedPhysic).CanDoubleJump = charAbilityState == null || charAbilityState.State;
                }
                else
                    relatedPhysic.enabled = (charAbilityState == null || charAbilityState.State) &&
                                            isEnabled;
            }
        }
    }
}
