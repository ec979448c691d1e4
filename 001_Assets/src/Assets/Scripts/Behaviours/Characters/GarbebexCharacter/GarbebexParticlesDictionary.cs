using System;
using UnityEngine;

namespace Assets.Scripts.Behaviours.Characters.GarbebexCharacter
{
    /// <summary>
    /// Concrete subclass so the character's particle objects by type can be serialized.
    /// </summary>
    [Serializable]
    public class GarbebexParticlesDictionary : SerializableDictionary<CharacterParticleTypes, GameObject>
    {
    }
}
