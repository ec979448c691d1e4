/*
 * Raises the current character's Hot value while a point just under its feet lies inside this
 * area's collider, checked every physics step without collision callbacks.
 */
using UnityEngine;

namespace Assets.Scripts.Models.Game.Collidable.Obstacle.DieObstacles.HotArea
{
    [RequireComponent(typeof(Collider2D))]
    public class HotArea : MonoBehaviour
    {
        public float Damage = .25f;
        private Collider2D _collider;
        private Collider2D _characterCollider;

        private Collider2D CharacterCollider
        {
            get
            {
                // Unity's null test is also true for a destroyed collider, so a replaced character
                // is looked up again.
                if (!_characterCollider)
                {
                    _characterCollider = null;
                    var character = Garbebex.Instance.GameController.CurrentCharacterBehaviour;
                    if (character != null)
                    {
                        _characterCollider = character.GetComponent<Collider2D>();
                    }
                }

                return _characterCollider;
            }
        }

        private void Start()
        {
            _collider = GetComponent<Collider2D>();
        }

        private void FixedUpdate()
        {
            if (!CharacterCollider)
            {
                return;
            }

            var characterBounds = CharacterCollider.bounds;
            // The point is 0.1 below the bottom centre of the character bounds. Max never lowers
            // Hot, so overlapping areas leave the highest Damage.
            if (_collider.OverlapPoint(new Vector2(characterBounds.center.x, characterBounds.min.y - .1f)))
            {
                var character = Garbebex.Instance.GameController.CurrentCharacterBehaviour;
                character.Hot = Mathf.Max(character.Hot, Damage);
            }
        }
    }
}
