/*
 * Shared base for patrol obstacles: it holds the patrol speed and stores the current position as
 * the home point whenever ResetPatrolAI is called.
 */
using Assets.Scripts.Models.Game.Collidable.Obstacle.DieObstacles;
using UnityEngine;

namespace Assets.Scripts.Models.Game.Collidable.Obstacle.Patrol
{
    public class BasePatrolAI : BaseDieObstacleItem
    {
        public float PatrolSpeed;

        /// <summary>
        /// Initial position of patrol AI.
        /// </summary>
        protected Vector2 _initialPos;

        protected virtual void ResetPatrolAI()
        {
            _initialPos = transform.position;
        }
    }
}
