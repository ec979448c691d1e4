/*
 * Drives a physics box obstacle. It registers with the level's EnvironmentObjectsController and
 * probes four points for neighbouring obstacles on each visible frame. It slides and leans the box
 * off a ledge when ground touches only one outer edge, and it resolves box contacts by zeroing
 * horizontal velocity and snapping x back to the position saved at the last physics step. Boxes
 * resting on top are collected from stay contacts and released on exit, and while any remain the
 * box's x is frozen. Visibility switches the rigidbody between a cheaper and a more precise
 * physics mode.
 */
using Assets.Scripts.Behaviours.Characters;
using Assets.Scripts.Controllers.Animator.Box;
using Assets.Scripts.Controllers.Audio;
using Assets.Scripts.Controllers.Game;
using Assets.Scripts.Controllers.Level;
using Assets.Scripts.Helpers.Common;
using GarbebexDll.Helpers.Enums;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Models.Game.Collidable.Obstacle.Box
{
    /// <summary>
    /// Subclasses that override Awake must set any fields their SetBoxStatus override reads before
    /// calling base.Awake, because base Awake runs ResetVariables, which calls SetBoxStatus(true).
    /// </summary>
    [RequireComponent(typeof(Rigidbody2D))]
    public class BaseBoxObstacleItem : ObstacleItem
    {
        /// <summary>
        /// Horizontal speed while sliding off a ledge; it replaces the whole velocity, so vertical
        /// speed becomes zero in that frame.
        /// </summary>
        private const float SlideSpeed = 2f;
        /// <summary>
        /// Fraction of the collider width each ground probe covers. At 0.75 the two probes overlap
        /// over the middle half, so a slide starts only when ground touches just the outer quarter
        /// on one side; for a 2-unit-wide box each probe is 1.5 units wide.
        /// </summary>
        private const float SlideSurfaceThreshold = .75f;
        /// <summary>
        /// Target tilt in degrees while sliding, also reused as the lerp rate in Update, so the
        /// lean closes about 10 × deltaTime of the remaining gap each frame.
        /// </summary>
        private const float SlideLeanAngle = 10f;

        public BoxAnimatorController BoxAnimatorController;
        /// <summary>
        /// The four blocked flags are rewritten by RaycastOperations on each visible Update during
        /// the game cycle and otherwise keep their last values.
        /// </summary>
        [HideInInspector] public bool IsFrontBlocked;
        [HideInInspector] public bool IsBackBlocked;
        [HideInInspector] public bool IsUpBlocked;
        [HideInInspector] public bool IsDownBlocked;
        /// <summary>
        /// Gates collision handling; it is set through SetBoxStatus, which in this class also
        /// activates or deactivates the GameObject.
        /// </summary>
        [HideInInspector] public bool IsActive;

        /// <summary>
        /// Probe points for RaycastOperations; Awake reparents them to this transform.
        /// </summary>
        public Transform TopTransform;
        public Transform BottomTransform;
        public Transform FrontTransform;
        public Transform BackTransform;

        /// <summary>
        /// Radius of the probe circles and height of the ground check boxes.
        /// </summary>
        private readonly float _radius = .005f;
        /// <summary>
        /// Bitmask for layer 10 only, used by the four probes; _groundLayer adds layers 11 to 14
        /// for the slide check.
        /// </summary>
        private readonly LayerMask _obstacleLayer = 1 << 10;
        private readonly LayerMask _groundLayer = 1 << 10 | 1 << 11 | 1 << 12 | 1 << 13 | 1 << 14;

        protected LevelController _levelController;
        protected BoxCollider2D _boxCollider2D;
        protected Rigidbody2D _rigidbody2D;

        /// <summary>
        /// Boxes currently detected on top; while it is non-empty the X position stays frozen.
        /// </summary>
        private List<BaseBoxObstacleItem> _upBlockingBoxItems;
        private Vector2 _initialPos;
        /// <summary>
        /// Position stored at the start of each FixedUpdate and used as the target of the snap-back
        /// helpers; a subclass FixedUpdate that returns early outside the game cycle leaves it
        /// unchanged.
        /// </summary>
        private Vector2 _prevFixedUpdatePos;

        /// <summary>
        /// Current lean in degrees relative to _initialLeanRotation, eased toward -10, 0 or 10.
        /// </summary>
        private float _lean;
        private float _initialLeanRotation;

        private RendererVisibilityDetector _visibility;
        /// <summary>
        /// Reused buffer for GetContacts; contacts beyond ten in one collision are not examined.
        /// </summary>
        private ContactPoint2D[] _contactsCache;

        /// <summary>
        /// Order matters: the rigidbody and the list must exist before ResetVariables clears the
        /// list, puts the rigidbody into hidden-mode physics and activates the object, and the lean
        /// baseline is read afterwards.
        /// </summary>
        protected virtual void Awake()
        {
            ObstacleId = (int)ObstacleTypes.Box;
            ObstacleType = ObstacleTypes.Box;
            Name = "StableBox";
            Description = "This is Stable Box";

            _levelController = Garbebex.Instance.GameController.CurrentLevelController;
            _boxCollider2D = GetComponent<BoxCollider2D>();
            _rigidbody2D = GetComponent<Rigidbody2D>();
            _rigidbody2D.interpolation = RigidbodyInterpolation2D.Interpolate;
            _initialPos = transform.position;

            _upBlockingBoxItems = new List<BaseBoxObstacleItem>();

            ResetVariables();
            _levelController.EnvironmentObjectsController.RegisterBoxItem(this);

            _initialLeanRotation = BoxAnimatorController.transform.localEulerAngles.z;
            _contactsCache = new ContactPoint2D[10];

            _visibility = GetComponentInChildren<RendererVisibilityDetector>();
            // If no child has a RendererVisibilityDetector, one is added next to the first child
            // Renderer found.
            if (!_visibility)
            {
                _visibility = GetComponentInChildren<Renderer>().gameObject.AddComponent<RendererVisibilityDetector>();
            }

            _visibility.VisibilityChanged += VisibilityChange;

            // Assigning parent keeps each probe's world position while making it follow this root
            // transform directly.
            TopTransform.parent = transform;
            BottomTransform.parent = transform;
            FrontTransform.parent = transform;
            BackTransform.parent = transform;
        }

        protected virtual void OnEnable()
        {
            BoxAnimatorController.PlayAnimation(BoxAnimatorController.IdleAnimationName);
        }

        protected override void Update()
        {
            // Off-screen boxes skip both the slide check and the probe refresh.
            if (!_visibility.IsVisible)
            {
                return;
            }

            // Leaning box while slide
            if (_boxCollider2D)
            {
                // Slide and lean are evaluated only while vertical speed is under 0.001, so while
                // rising or falling the lean holds its last value.
                if (Mathf.Abs(_rigidbody2D.velocity.y) < .001f)
                {
                    float targetRotation = 0f;
                    var colliderBounds = _boxCollider2D.bounds;
                    var surfaceCheckSize = new Vector2(colliderBounds.size.x * SlideSurfaceThreshold, _radius);
                    float heightPos = BottomTransform.position.y;

                    // Two thin boxes at the bottom probe height, each flush with one side of the
                    // collider bounds.
                    var surfaceLeft = Physics2D.OverlapBox(new Vector2(colliderBounds.min.x + (surfaceCheckSize.x * .5f), heightPos), surfaceCheckSize, 0f, _groundLayer);
                    var surfaceRight = Physics2D.OverlapBox(new Vector2(colliderBounds.max.x - (surfaceCheckSize.x * .5f), heightPos), surfaceCheckSize, 0f, _groundLayer);

                    // Slide Left
                    if (surfaceLeft && !surfaceRight)
                    {
                        _rigidbody2D.velocity = new Vector2(SlideSpeed, 0);
                        targetRotation = -SlideLeanAngle;
                    }
                    // Slide Right
                    else if (!surfaceLeft && surfaceRight)
                    {
                        _rigidbody2D.velocity = new Vector2(-SlideSpeed, 0);
                        targetRotation = SlideLeanAngle;
                    }

                    // Lean
                    _lean = Mathf.Lerp(_lean, targetRotation, Time.deltaTime * SlideLeanAngle);
                    var rot = BoxAnimatorController.transform.localEulerAngles;
                    // Negative leans are wrapped into the 0 to 360 range: a lean of -4 adds 356 to
                    // the initial angle.
                    rot.z = _initialLeanRotation + (_lean < 0 ? 360 + _lean : _lean);
                    BoxAnimatorController.transform.localEulerAngles = rot;
                }
            }

            RaycastOperations();
        }

        protected virtual void FixedUpdate()
        {
            _prevFixedUpdatePos = transform.position;
        }

        /// <summary>
        /// Stay contacts are ignored outside the game cycle, for inactive boxes and while
        /// off-screen.
        /// </summary>
        protected virtual void OnCollisionStay2D(Collision2D collision2D)
        {
            if (GameController.CurrentGameState != GameStates.GameCycle || !IsActive || !_visibility.IsVisible)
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
                    var character = collision2D.collider.GetComponent<BaseCharacterBehaviour>();
                    if (!character)
                    {
                        return;
                    }

                    // A character whose back-bottom side is off the ground cannot shift a box that
                    // is not moving vertically: with under 0.005 of vertical change since the last
                    // physics step, the box's x snaps back and the character's horizontal velocity
                    // is zeroed.
                    if (!character.CollidableCharacter.IsBackBottomSideOnGround)
                    {
                        if (Mathf.Abs(_prevFixedUpdatePos.y - transform.position.y) < .005f)
                        {
                            ResetBoxItemHorizontalPositionToPrevious();
                            character.ApplyHorizontalVelocity(0);
                        }
                    }
                    break;
                }

                case ObjectTypes.Obstacle:
                {

                    var collideBaseBoxObstacleItem = collision2D.collider.GetComponent<BaseBoxObstacleItem>();

                    if (!collideBaseBoxObstacleItem)
                    {
                        return;
                    }

                    var contactPointCount = collision2D.GetContacts(_contactsCache);
                    for (int i = 0; i < contactPointCount; i++)
                    {
                        var contactPoint2D = _contactsCache[i];
                        // A contact normal whose x opposes this box's horizontal velocity means it
                        // is being driven into the other box, so both boxes lose horizontal
                        // velocity and return to their previous x.
                        if ((_rigidbody2D.velocity.x > 0 && contactPoint2D.normal.x < 0) || (_rigidbody2D.velocity.x < 0 && contactPoint2D.normal.x > 0))
                        {
                            ResetBoxItemHorizontalVelocity();
                            collideBaseBoxObstacleItem.ResetBoxItemHorizontalVelocity();
                            ResetBoxItemHorizontalPositionToPrevious();
                            collideBaseBoxObstacleItem.ResetBoxItemHorizontalPositionToPrevious();
                        }

                        // A downward contact normal registers the other box in
                        // _upBlockingBoxItems; the Find check keeps each box listed once even with
                        // several such contacts.
                        if (contactPoint2D.normal.y < 0)
                        {
                            var item = _upBlockingBoxItems.Find(box => box == collideBaseBoxObstacleItem);
                            if (item)
                            {
                                continue;
                            }

                            _upBlockingBoxItems.Add(collideBaseBoxObstacleItem);
                            // Assigning the constraints replaces them, so rotation is frozen again
                            // along with X, stopping sideways pushes while something rests on top.
                            SetBoxItemRigidbodyConstraints(RigidbodyConstraints2D.FreezePositionX | RigidbodyConstraints2D.FreezeRotation);
                            ResetBoxItemHorizontalVelocity();
                            ResetBoxItemHorizontalPositionToPrevious();
                        }
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Unlike the stay handler, exit does not check visibility, so a box leaving the top is
        /// released even off-screen.
        /// </summary>
        public virtual void OnCollisionExit2D(Collision2D collision2D)
        {
            if (GameController.CurrentGameState != GameStates.GameCycle || !IsActive)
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
                case ObjectTypes.Obstacle:
                {
                    var collideBaseBoxObstacleItem = collision2D.collider.GetComponent<BaseBoxObstacleItem>();

                    if (!collideBaseBoxObstacleItem)
                    {
                        return;
                    }

                    var item = _upBlockingBoxItems.Find(box => box == collideBaseBoxObstacleItem);
                    if (!item)
                    {
                        return;
                    }

                    _upBlockingBoxItems.Remove(item);
                    // Only when the last top box leaves are constraints returned to rotation
                    // freeze alone, unlocking X.
                    if (_upBlockingBoxItems.Count <= 0)
                    {
                        SetBoxItemRigidbodyConstraints(RigidbodyConstraints2D.FreezeRotation);
                    }
                    break;
                }
            }
        }

        private void OnDrawGizmos()
        {
            Gizmos.DrawWireSphere(TopTransform.position, _radius);
            Gizmos.DrawWireSphere(BottomTransform.position, _radius);
            Gizmos.DrawWireSphere(FrontTransform.position, _radius);
            Gizmos.DrawWireSphere(BackTransform.position, _radius);
        }

        public override void RaycastOperations()
        {
            if (GameController.CurrentGameState != GameStates.GameCycle)
            {
                return;
            }

            IsFrontBlocked = Physics2D.OverlapCircle(FrontTransform.position, _radius, _obstacleLayer);
            IsBackBlocked = Physics2D.OverlapCircle(BackTransform.position, _radius, _obstacleLayer);
            IsUpBlocked = Physics2D.OverlapCircle(TopTransform.position, _radius, _obstacleLayer);
            IsDownBlocked = Physics2D.OverlapCircle(BottomTransform.position, _radius, _obstacleLayer);
        }

        private void ResetVariables()
        {
            _upBlockingBoxItems.Clear();
            VisibilityChange(false);
            SetBoxStatus(true);
        }

        /// <summary>
        /// Visible boxes never sleep, use continuous collision detection and are woken at once;
        /// hidden ones go back to StartAwake sleep mode, which allows sleeping, and discrete
        /// detection.
        /// </summary>
        private void VisibilityChange(bool visible)
        {
            if (visible)
            {
                _rigidbody2D.sleepMode = RigidbodySleepMode2D.NeverSleep;
                _rigidbody2D.collisionDetectionMode = CollisionDetectionMode2D.Continuous;
                _rigidbody2D.WakeUp();
            }
            else
            {
                _rigidbody2D.sleepMode = RigidbodySleepMode2D.StartAwake;
                _rigidbody2D.collisionDetectionMode = CollisionDetectionMode2D.Discrete;
            }
        }

        protected virtual void SetBoxStatus(bool isActive)
        {
            IsActive = isActive;
            gameObject.SetActive(isActive);
        }

        public virtual void ResetBoxItem(RegisterEnvObjArgs registerEnvObjArg)
        {
            // Velocity is cleared before the position jump, and constraints go back to rotation
            // freeze only so the box can be pushed again.
            _rigidbody2D.velocity = Vector2.zero;
            transform.position = registerEnvObjArg.ResetPos;
            // Exits are skipped while inactive, so the boxes on top are found again from contacts.
            _upBlockingBoxItems.Clear();
            SetBoxItemRigidbodyConstraints(RigidbodyConstraints2D.FreezeRotation);

            SetBoxStatus(registerEnvObjArg.IsActive);
        }

        private void ResetBoxItemPositionToPrevious()
        {
            transform.position = _prevFixedUpdatePos;
        }

        private void ResetBoxItemHorizontalPositionToPrevious()
        {
            // Only x returns to the last FixedUpdate position; the current y is kept so falling is
            // not undone.
            transform.position = new Vector2(_prevFixedUpdatePos.x, transform.position.y);
        }

        private void ResetBoxItemVerticalPositionToPrevious()
        {
            transform.position = new Vector2(transform.position.x, _prevFixedUpdatePos.y);
        }

        private void ResetBoxItemVelocity()
        {
            _rigidbody2D.velocity = Vector2.zero;
            _rigidbody2D.angularVelocity = 0;
        }

        private void ResetBoxItemHorizontalVelocity()
        {
            // Vertical speed is kept so gravity still acts.
            _rigidbody2D.velocity = new Vector2(0, _rigidbody2D.velocity.y);
            _rigidbody2D.angularVelocity = 0;
        }

        private void ResetBoxItemVerticalVelocity()
        {
            _rigidbody2D.velocity = new Vector2(_rigidbody2D.velocity.x, 0);
            _rigidbody2D.angularVelocity = 0;
        }

        private void SetBoxItemRigidbodyConstraints(RigidbodyConstraints2D rigidbodyConstraint2D)
        {
            _rigidbody2D.constraints = rigidbodyConstraint2D;
        }

        public virtual void RegisterToEnvironmentObjects()
        {
            // Hands the current position and active flag to EnvironmentObjectsController, unlike
            // the parameterless registration in Awake.
            _levelController.EnvironmentObjectsController.RegisterBoxItem(this, transform.position, IsActive);
        }
    }
}
