/*
 * Makes a box that breaks when a character hits it hard enough head-on. Instead of deactivating
 * the GameObject, it moves the box to a non-colliding layer, lowers its sorting order and plays
 * the destroy animation. ResetBoxItem restores the box or leaves it broken, depending on the reset
 * arguments.
 */
using Assets.Scripts.Controllers.Animator.Box;
using Assets.Scripts.Controllers.Audio;
using Assets.Scripts.Controllers.Game;
using Assets.Scripts.Helpers.Common;
using UnityEngine;

namespace Assets.Scripts.Models.Game.Collidable.Obstacle.Box
{
    public class UnstableBoxObstacleItem : BaseBoxObstacleItem
    {
        public float BreakableForce;
        public bool IsMoving;

        private readonly int _obstacleLayer = 10;
        private readonly int _noCollisionLayer = 25;

        private bool _isPlaying;
        private float threshold;

        private int _initialSortingOrder;
        private UnstableBoxAnimatorController _unstableBoxAnimatorController;
        private Vector2 _initialPos;
        private Vector3 _lastPos;

        private ContactPoint2D[] _contactsCache;
        private float _threshold;

        /// <summary>
        /// The SetBoxStatus override reads these fields and base.Awake calls it through
        /// ResetVariables, so they must be set before base.Awake runs.
        /// </summary>
        protected override void Awake()
        {
            _initialPos = transform.position;
            // The cast requires BoxAnimatorController to be an UnstableBoxAnimatorController,
            // otherwise Awake throws.
            _unstableBoxAnimatorController = (UnstableBoxAnimatorController)BoxAnimatorController;
            _initialSortingOrder = _unstableBoxAnimatorController.GetSortingOrder();

            _contactsCache = new ContactPoint2D[1];

            base.Awake();
        }

        /// <summary>
        /// Seeds the movement baseline so the first physics step does not treat the whole position
        /// as a move.
        /// </summary>
        void Start()
        {
            _lastPos = transform.position;
        }

        protected override void FixedUpdate()
        {
            if (GameController.CurrentGameState != GameStates.GameCycle)
            {
                return;
            }

            var delta = transform.position - _lastPos;
            if (delta.x > _threshold || delta.x < -_threshold)
            {
                _lastPos = transform.position;
                if (!_isPlaying && Garbebex.Instance.GameController.CurrentCharacterBehaviour.CurrentStatus == CharacterStatus.Pushing)
                {
                    _isPlaying = true;
                    GarbebexAudioController.Instance.PlayBoxPushingEffect(true);
                }
            }
            else if (_isPlaying)
            {
                _isPlaying = false;
            }

            base.FixedUpdate();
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
                        collision2D.GetContacts(_contactsCache);
                        // Breaks when the relative speed exceeds BreakableForce and its direction
                        // lies within 45 degrees of the first contact normal; with BreakableForce
                        // 5, a hit at speed 6 along the normal breaks the box, while the same
                        // speed at 60 degrees does not.
                        if (collision2D.relativeVelocity.magnitude > BreakableForce && Vector2.Angle(collision2D.relativeVelocity.normalized, _contactsCache[0].normal) < 45f)
                        {
                            GarbebexAudioController.Instance.PlayBoxCrashEffect();
                            SetBoxStatus(false);
                            BoxAnimatorController.PlayAnimation(_unstableBoxAnimatorController.DestroyAnimationName);
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// Active means layer 10, the original sorting order and the Awake position; inactive means
        /// layer 25, a sorting order one lower and a 0.05 drop. Velocity is zeroed either way and
        /// the GameObject stays active.
        /// </summary>
        protected override void SetBoxStatus(bool isActive)
        {
            IsActive = isActive;
            _rigidbody2D.velocity = Vector2.zero;
            gameObject.layer = isActive ? _obstacleLayer : _noCollisionLayer;
            _unstableBoxAnimatorController.SetSortingOrder(isActive ? _initialSortingOrder : _initialSortingOrder - 1);
            transform.position = isActive ? _initialPos : (Vector2)transform.position + Vector2.down * .05f;
        }

        public override void ResetBoxItem(RegisterEnvObjArgs registerEnvObjArg)
        {
            transform.position = registerEnvObjArg.ResetPos;
            SetBoxStatus(registerEnvObjArg.IsActive);
            BoxAnimatorController.PlayAnimation(registerEnvObjArg.IsActive ? BoxAnimatorController.IdleAnimationName : _unstableBoxAnimatorController.DestroyAnimationName);
        }
    }
}
