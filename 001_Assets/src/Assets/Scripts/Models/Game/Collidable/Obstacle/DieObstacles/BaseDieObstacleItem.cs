/*
 * Kills the current character during the game cycle when it collides with this obstacle, using the
 * death type set on the component; other collidables are ignored.
 */
using Assets.Scripts.Controllers.Game;
using UnityEngine;

namespace Assets.Scripts.Models.Game.Collidable.Obstacle.DieObstacles
{
    [RequireComponent(typeof(Collider2D))]
    public class BaseDieObstacleItem : ObstacleItem
    {
        public CharacterDeath DeathType;

        protected GameController _gameController;

        /// <summary>
        /// Subclasses overriding Awake must call base.Awake, or KillCharacter has no controller to
        /// use.
        /// </summary>
        protected virtual void Awake()
        {
            _gameController = Garbebex.Instance.GameController;
        }

        public override void OnCollisionEnter2D(Collision2D collision2D)
        {
            if (GameController.CurrentGameState != GameStates.GameCycle)
            {
                return;
            }

            var collidable = collision2D.transform.GetComponent<ICollidable>();
            if (collidable == null)
            {
                return;
            }

            switch (collidable.ObjectType)
            {
                case ObjectTypes.Character:
                {
                    KillCharacter();
                    break;
                }
            }
        }

        /// <summary>
        /// Virtual so subclasses can replace the kill; the base passes DeathType to
        /// GameController.KillCharacter.
        /// </summary>
        public virtual void KillCharacter()
        {
            _gameController.KillCharacter(DeathType);
        }
    }
}
