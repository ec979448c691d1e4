/*
 * Spine tint that remembers the last base color set through SetColor, so that SetAdditionalTint
 * can multiply an extra color on top of it.
 */
namespace Assets.Scripts.Controllers.Animator.Character
{
    using UnityEngine;

    public class CharacterTintObject : SpineTintObject
    {
        private Color _currentColor;

        protected override void Start()
        {
            _currentColor = Color.white;
            base.Start();
        }

        public override void SetColor(Color col)
        {
            base.SetColor(col);
            _currentColor = col;
        }

        /// <summary>
        /// Multiplies per component, and the stored base color is not changed. White leaves the
        /// base color as it is; (1, 0.5, 0.5, 1) over (0.8, 0.8, 0.8, 1) gives (0.8, 0.4, 0.4, 1).
        /// </summary>
        public void SetAdditionalTint(Color col)
        {
            base.SetColor(col * _currentColor);
        }
    }
}
