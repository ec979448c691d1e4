/*
 * Each frame, small circles at four child probe points are tested against layer masks, and the
 * results are stored as public flags that the character and its abilities read. The base class's
 * collision callbacks are overridden with empty bodies, so this object reacts through the probes
 * only.
 */
using Assets.Scripts.Models.Game.Collidable;
using UnityEngine;

namespace Assets.Scripts.Behaviours.Characters
{
    /// <summary>
    /// The character's side of the collisions: probes around its body tell what it stands on and
    /// what it touches in front and behind. The probes are children, so they turn with the
    /// character.
    /// </summary>
    public class CollidableCharacter : CollidableObject
    {
        public Transform FrontTransform;
        public Transform BackTransform;
        public Transform BottomTransform;
        public Transform BackBottomTransform;

        [HideInInspector] public bool IsOnGround;
        [HideInInspector] public bool IsOnWall;
        [HideInInspector] public bool IsFrontSideOnGround;
        [HideInInspector] public bool IsBackSideOnGround;
        [HideInInspector] public bool IsBackBottomSideOnGround;
        [HideInInspector] public bool IsFrontSideOnObstacle;
        [HideInInspector] public bool IsOnFrictionlessGround;
        [HideInInspector] public bool IsOnLoopRollGround;

        /// <summary>
        /// Probe radius in world units: each probe point is tested as a circle of this size.
        /// </summary>
        private readonly float _radius = .05f;
        private readonly LayerMask _obstacleLayer = 1 << 10;
        /// <summary>
        /// Includes the wall, frictionless and loop-roll layers but leaves the obstacle layer out.
        /// </summary>
        private readonly LayerMask _sideLayers = 1 << 11 | 1 << 12 | 1 << 13 | 1 << 14;
        /// <summary>
        /// Union of the obstacle layer and the side layers, so anything counted as a side or an
        /// obstacle also counts as ground.
        /// </summary>
        private readonly LayerMask _groundLayers = 1 << 10 | 1 << 11 | 1 << 12 | 1 << 13 | 1 << 14;
        private readonly LayerMask _wallLayer = 1 << 12;
        private readonly LayerMask _frictionlessGroundLayer = 1 << 13;
        private readonly LayerMask _loopRollGroundLayer = 1 << 14;

        public override ObjectTypes ObjectType => ObjectTypes.Character;

        private void Update()
        {
            RaycastOperations();
        }

        public override void OnCollisionEnter2D(Collision2D collision2D)
        {
        }

        public override void OnTriggerEnter2D(Collider2D otherCollider2D)
        {
        }

        public override void RaycastOperations()
        {
            // Boxes count as ground underfoot but not as walls, so the character can push them.
            IsOnGround = Physics2D.OverlapCircle(BottomTransform.position, _radius, _groundLayers);
            // Front and back probes use the side mask, so an obstacle in front shows only in
            // IsFrontSideOnObstacle.
            IsFrontSideOnGround = Physics2D.OverlapCircle(FrontTransform.position, _radius, _sideLayers);
            IsBackSideOnGround = Physics2D.OverlapCircle(BackTransform.position, _radius, _sideLayers);
            IsBackBottomSideOnGround = Physics2D.OverlapCircle(BackBottomTransform.position, _radius, _groundLayers);
            IsFrontSideOnObstacle = Physics2D.OverlapCircle(FrontTransform.position, _radius, _obstacleLayer);
            // IsOnWall comes from the front probe alone, so a wall behind the character is not
            // reported.
            IsOnWall = Physics2D.OverlapCircle(FrontTransform.position, _radius, _wallLayer);
            // These two flags refine IsOnGround. Their layers are part of the ground mask and
            // share its probe and radius, so whenever either is true, IsOnGround is true as well.
            IsOnFrictionlessGround = Physics2D.OverlapCircle(BottomTransform.position, _radius, _frictionlessGroundLayer);
            IsOnLoopRollGround = Physics2D.OverlapCircle(BottomTransform.position, _radius, _loopRollGroundLayer);
        }
    }
}
