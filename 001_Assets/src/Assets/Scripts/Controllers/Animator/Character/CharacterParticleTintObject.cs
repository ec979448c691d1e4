/*
 * Passes tint colors on to the character's GarbebexParticleController, which stores the color and
 * applies it to effects as they start.
 */
namespace Assets.Scripts.Controllers.Animator.Character
{
    using Assets.Scripts.Behaviours.Characters.GarbebexCharacter;
    using Assets.Scripts.Helpers.Visual.Tint;
    using UnityEngine;

    public class CharacterParticleTintObject : TintedObject
    {
        public GarbebexParticleController GarbebexParticleController;

        /// <summary>
        /// Reset runs in the editor when the component is added or reset, and fills the reference
        /// from this object or its children.
        /// </summary>
        private void Reset()
        {
            GarbebexParticleController = GetComponentInChildren<GarbebexParticleController>();
        }

        public override void SetColor(Color col)
        {
            if (GarbebexParticleController)
            {
                GarbebexParticleController.ApplyColorTintToAllParicles(col);
            }
        }
    }
}
