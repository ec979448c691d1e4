/*
 * Pairs an ability type with its component and a serialized lock flag. Changing the flag through
 * State raises StateChangedEvent, which the character uses to enable or disable the component.
 */
using System;
using Assets.Scripts.Behaviours.Characters.Abilities;
using UnityEngine;

namespace Assets.Scripts.Behaviours.Characters.GarbebexCharacter
{
    /// <summary>
    /// Whether an ability of the character is unlocked, with the script that performs it.
    /// </summary>
    [Serializable]
    public class CharacterAbilityState
    {
        public CharacterAbilityTypes AbilityType;
        public BaseAbility Ability;
        [SerializeField] private bool _state = true;

        public event Action<CharacterAbilityState, bool> StateChangedEvent;

        public bool State
        {
            get { return _state; }
            set
            {
                // Setting the same value again raises nothing, so listeners see only real changes.
                if (_state == value)
                    return;
                _state = value;
                FireStateChangedEvent();
            }
        }

        public BaseAbility GetBaseAbility()
        {
            return Ability;
        }

        private void FireStateChangedEvent()
        {
            if (StateChangedEvent != null)
                StateChangedEvent(this, _state);
        }
    }
}
