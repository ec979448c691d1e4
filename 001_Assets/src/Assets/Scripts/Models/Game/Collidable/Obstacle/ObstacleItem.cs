using GarbebexDll.Helpers.Enums;
using GarbebexDll.Obstacle;
using UnityEngine;

namespace Assets.Scripts.Models.Game.Collidable.Obstacle
{
    /// <summary>
    /// Class that defines base obstacle item behaviours.
    /// </summary>
    public class ObstacleItem : CollidableObject, IBaseObstacle
    {
        #region ->  CollidableObject
        /// <summary>
        /// Every obstacle reports the Obstacle object type, which other collidables can use to tell
        /// obstacles apart.
        /// </summary>
        public override ObjectTypes ObjectType => ObjectTypes.Obstacle;
        #endregion

        #region -> IBaseObstacle
        /// <summary>
        /// Obstacle type.
        /// </summary>
        /// <value>Obstacle type.</value>
        public ObstacleTypes ObstacleType { get; set; }

        /// <summary>
        /// Obstacle id.
        /// </summary>
        /// <value>Obstacle id.</value>
        public int ObstacleId { get; set; }

        /// <summary>
        /// Obstacle name.
        /// </summary>
        /// <value>Obstacle name.</value>
        public string Name { get; set; }

        /// <summary>
        /// Obstacle description.
        /// </summary>
        /// <value>Obstacle description.</value>
        public string Description { get; set; }
        #endregion

        #region -> CollidableObject
        /// <summary>
        /// Handles the obstacle serving each frame time while in play mode.
        /// </summary>
        protected virtual void Update()
        {
        }

        public override void OnCollisionEnter2D(Collision2D collision2D)
        {
        }

        public override void OnTriggerEnter2D(Collider2D otherCollider2D)
        {
        }

        /// <summary>
        /// Handles the collidable raycast operations.
        /// </summary>
        public override void RaycastOperations()
        {
        }
        #endregion
    }
}
