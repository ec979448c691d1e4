/*
 * Serializable dictionary from ability type to animator controller, so the mapping can be edited
 * in the inspector.
 */
using System;
using Assets.Scripts.Behaviours.Characters.GarbebexCharacter;
using UnityEngine;

namespace Assets.Scripts.Controllers.UI.Tutorial.SkillTutorial
{
    [Serializable]
    public class SkillTutorialAnimators : SerializableDictionary<CharacterAbilityTypes, RuntimeAnimatorController> { }
}
