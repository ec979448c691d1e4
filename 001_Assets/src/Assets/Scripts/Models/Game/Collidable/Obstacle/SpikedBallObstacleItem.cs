using GarbebexDll.Helpers.Enums;
using GarbebexDll.Obstacle;
using UnityEngine;

namespace Assets.Scripts.Models.Game.Collidable.Obstacle
{
    /// <summary>
    /// Class that defines spiked ball obstacle behaviours.
    /// </summary>
    public class SpikedBallObstacleItem : ObstacleItem, IDamageObstacle, ICooldownObstacle
    {
        /// <summary>
        /// Transform element of fix point.
        /// </summary>
        public Transform FixPointTransform;

        /// <summary>
        /// Degrees rotated per frame, derived from Cooldown.
        /// </summary>
        private float _oneTurnAngle;

        private readonly float _maxAngle = 360f;
        private readonly float _oneMinuteInSeconds = 60f;
        private readonly float _radius = .1f;

        #region ->  IDamageObstacle
        /// <summary>
        /// Damage of the obstacle.
        /// </summary>
        /// <value>Damage.</value>
        public int Damage { get; set; }
        #endregion

        #region -> ICooldownObstacle
        /// <summary>
        /// Cooldown value of the obstacle.
        /// </summary>
        /// <value>Cooldown.</value>
        public int Cooldown { get; set; }
        #endregion

        #region -> MonoBehaviours
        /// <summary>
        /// Sets identity, damage and cooldown. Cooldown must be set here, before OnEnable computes
        /// the turn angle.
        /// </summary>
        protected void Awake()
        {
            ObstacleId = (int)ObstacleTypes.Crusher;
            ObstacleType = ObstacleTypes.Crusher;

            Name = "Crusher";
            Description = "This is Crusher";

            Damage = 40;
            Cooldown = 2;
        }

        private void OnEnable() => ResetVariables();

        protected override void Update()
        {
            // Rotates the ball around the fixed point by a constant angle each frame. The speed
            // therefore depends on frame rate.
            transform.RotateAround(FixPointTransform.position, Vector3.forward, _oneTurnAngle);
        }

        private void OnDrawGizmos()
        {
            Gizmos.DrawWireSphere(FixPointTransform.position, _radius);
        }
        #endregion

        /// <summary>
        /// Resets the class variables.
        /// </summary>
        private void ResetVariables()
        {
            // Example: a Cooldown of 2 gives 360 / 120 = 3 degrees per frame, which is one full
            // turn every 120 frames. A Cooldown of zero would divide by zero.
            _oneTurnAngle = _maxAngle / (_oneMinuteInSeconds * Cooldown);
        }
    }
}
