/*
 * Applies the same kill as BaseDieObstacleItem but on trigger entry instead of a physics
 * collision.
 */
using Assets.Scripts.Controllers.Game;
using UnityEngine;

namespace Assets.Scripts.Models.Game.Collidable.Obstacle.DieObstacles
{
    public class BaseDieObstacleItemTrigger : ObstacleItem
    {
        public CharacterDeath DeathType;

        private GameController _gameController;

        protected virtual void Awake()
        {
            _gameController = Garbebex.Instance.GameController;
        }

        /// <summary>
        /// Only an entry during the game cycle counts; a character already inside when the cycle
        /// starts is not killed until it enters again.
        /// </summary>
        public override void OnTriggerEnter2D(Collider2D otherCollider2D)
        {
            if (GameController.CurrentGameState != GameStates.GameCycle)
            {
                return;
            }

            var collidable = otherCollider2D.transform.GetComponent<ICollidable>();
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

        public virtual void KillCharacter()
        {
            _gameController.KillCharacter(DeathType);
        }
    }
}
