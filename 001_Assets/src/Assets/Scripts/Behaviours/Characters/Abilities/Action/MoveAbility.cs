/*
 * Drives a character's horizontal velocity on every frame from the move input, with separate
 * tuning for ground, air and frictionless ground. Update first reduces the input to one signed
 * direction, taken from an override, the look-around button, the control lock or the deadzoned
 * stick. It then steps the current velocity by fixed amounts per call: it brakes when the input
 * opposes the motion, accelerates up to the movement speed, and applies friction toward zero when
 * there is no input. Other abilities can swap the air tuning by putting a MovementBuff in
 * AirDebuff, which lasts until the character is next on the ground.
 */
using Assets.Scripts.Controllers.Input;
using GarbebexDll;
using GarbebexDll.Helpers.Enums;
using UnityEngine;

namespace Assets.Scripts.Behaviours.Characters.Abilities.Action
{
    public class MoveAbility : BaseAbility, IControlLockable
    {
        private float _prevSpeed;
        private float _frictionlessThresholdBroken;
        //Variables for adjusting max movement speed
        private float _minAdjustedSpeed;
        /// <summary>
        /// These are the bounds for a reduced top speed. It applies only when the direction's
        /// magnitude is below 0.99, which only a fractional MovementAxisOverride produces, because
        /// the stick path yields -1, 0 or 1.
        /// </summary>
        private float _maxAdjustedSpeed;

        /// <summary>
        /// Ground and air step sizes are applied once per Update call: Dec when the input opposes
        /// the motion, Acc toward the pressed direction, and Frc when there is no input.
        /// </summary>
        private const float DefaultGroundDec = 2f;
        private const float DefaultGroundAcc = 0.25f;
        private const float DefaultGroundFrc = 0.5f;

        private const float DefaultAirDec = 2f;
        private const float DefaultAirAcc = 0.135f;
        private const float DefaultAirFrc = 0.12f;

        /// <summary>
        /// On frictionless ground these replace the ground and air values, and the speed cap is
        /// twice CurrentMovementSpeed.
        /// </summary>
        private const float _frictionlessGroundAcc = 0.5f;
        private const float _frictionlessGroundDec = 0.5f;
        private const float _frictionlessGroundFrc = 0.05f;

        private const float _frictionlessMovementSpeedMultiplier = 2f;
        private const float _frictionlessMinSpeedThreshold = 8f;

        private float _groundDec;
        private float _groundAcc;
        private float _groundFrc;

        private float _airDec;
        private float _airAcc;
        private float _airFrc;

        /// <summary>
        /// The ground values are plain auto-properties, so unlike the air values they are never
        /// overridden by AirDebuff.
        /// </summary>
        public float GroundDec { get; set; }
        public float GroundAcc { get; set; }
        public float GroundFrc { get; set; }

        public float AirDec
        {
            // An AirDebuff whose AirDec is non-null wins; otherwise the value set through this
            // property is used. Example: a buff with only AirDec = 0.35 gives AirDec 0.35, while
            // AirAcc and AirFrc keep their stored values.
            get { return AirDebuff?.AirDec ?? _airDec; }
            set { _airDec = value; }
        }

        public float AirAcc
        {
            get { return AirDebuff?.AirAcc ?? _airAcc; }
            set { _airAcc = value; }
        }

        public float AirFrc
        {
            get { return AirDebuff?.AirFrc ?? _airFrc; }
            set { _airFrc = value; }
        }

        /// <summary>
        /// A non-zero value replaces the stick input, clamped to -1..1. A fractional value also
        /// lowers the top speed.
        /// </summary>
        public float MovementAxisOverride { get; set; }
        /// <summary>
        /// When set, the stick input counts as zero, but a non-zero MovementAxisOverride still
        /// applies.
        /// </summary>
        public bool ControlLock { get; set; }
        /// <summary>
        /// Update sets this to null whenever the character is on the ground.
        /// </summary>
        public MovementBuff AirDebuff { get; set; }

        private void Start()
        {
            // These bounds are captured only once, so later changes to CurrentMovementSpeed move
            // the normal cap but not these bounds. Example: a speed of 6 gives a maximum of 6 and
            // a minimum of 6 × 0.25 = 1.5.
            _maxAdjustedSpeed = _baseCharacterBehaviour.CurrentMovementSpeed;
            _minAdjustedSpeed = _maxAdjustedSpeed * DefaultGroundAcc;

            GroundDec = DefaultGroundDec;
            GroundAcc = DefaultGroundAcc;
            GroundFrc = DefaultGroundFrc;

            AirDec = DefaultAirDec;
            AirAcc = DefaultAirAcc;
            AirFrc = DefaultAirFrc;
        }

        protected override void Update()
        {
            #region Clean up debuffs

            // Landing ends any air debuff, and this happens even when CanMove is false.
            if (_baseCharacterBehaviour.CollidableCharacter.IsOnGround)
            {
                AirDebuff = null;
            }
            #endregion

            // With movement blocked, this method writes no velocity for the frame.
            if (!_baseCharacterBehaviour.CanMove)
            {
                _baseCharacterBehaviour.IsAttemptingMove = false;
                return;
            }

            var axis = _playerInput.GetAxis("Move");
            // The priority is: a non-zero override, then LookAround (zero), then ControlLock
            // (zero), then the stick reduced to its sign once past the deadzone. Example: a stick
            // value of 0.3 with a deadzone of 0.2 gives 1, so analogue tilt never scales the
            // speed.
            var axisDir =
                //Movement axis override takes highest priority
                Mathf.Approximately(MovementAxisOverride, 0.0f) == false
                    ? Mathf.Clamp(MovementAxisOverride, -1.0f, 1.0f)
                    : //Look around button takes the second priority
                    _playerInput.GetButton("LookAround")
                        ? 0
                        : //Control lock takes the third priority
                        ControlLock
                            ? 0
                            : Mathf.Abs(axis) > InputController.Instance.Deadzone ? Mathf.Sign(axis) : 0;
            var axisDirAbs = Mathf.Abs(axisDir);

            // Any direction with a magnitude above 0.01 counts as an attempt, even if the stop
            // checks below zero the velocity.
            _baseCharacterBehaviour.IsAttemptingMove = axisDirAbs > 0.01f;
            var horizontalVelocity = 0.0f;

            if (_baseCharacterBehaviour.CollidableCharacter.IsOnFrictionlessGround)
            {
                #region Frictionless ground

                // Frictionless ground reads the rigidbody's velocity instead of
                // GetHorizontalVelocity.
                horizontalVelocity = _baseCharacterBehaviour.GetHorizontalVelocityFromRigidbody();
                var verticalVelocity = _baseCharacterBehaviour.GetVerticalVelocity();

                if (axisDir < 0.0f)
                {
                    _baseCharacterBehaviour.CurrentHorizontalRotation = HorizontalRotation.Left;

                    // The velocity is zeroed when the front-side check reports ground. It is also
                    // zeroed when the back-side check does while the velocity still points
                    // opposite to the pressed direction.
                    if (_baseCharacterBehaviour.CollidableCharacter.IsFrontSideOnGround ||
                        (horizontalVelocity > 0.0f && _baseCharacterBehaviour.CollidableCharacter.IsBackSideOnGround))
                    {
                        horizontalVelocity = 0.0f;
                    }
                    else if (horizontalVelocity > 0.0f)
                    {
                        // When moving right with left pressed, the character brakes by 0.5 per
                        // call, so the last step can carry the velocity past zero.
                        horizontalVelocity -= _frictionlessGroundDec;
                    }
                    else
                    {
                        // The character accelerates only while slower than twice the movement
                        // speed, so the last step may overshoot. A positive vertical velocity
                        // halves the step from 0.5 to 0.25.
                        if (horizontalVelocity > -_baseCharacterBehaviour.CurrentMovementSpeed *
                            _frictionlessMovementSpeedMultiplier)
                        {
                            if (verticalVelocity > 0.0f)
                                horizontalVelocity -= _frictionlessGroundAcc * axisDirAbs * 0.5f;
                            else
                                horizontalVelocity -= _frictionlessGroundAcc * axisDirAbs;
                        }
                    }
                }
                else if (axisDir > 0.0f)
                {
                    // This mirrors the left branch with the signs flipped.
                    _baseCharacterBehaviour.CurrentHorizontalRotation = HorizontalRotation.Right;

                    if (_baseCharacterBehaviour.CollidableCharacter.IsFrontSideOnGround ||
                        (horizontalVelocity < 0.0f && _baseCharacterBehaviour.CollidableCharacter.IsBackSideOnGround))
                    {
                        horizontalVelocity = 0.0f;
                    }
                    else if (horizontalVelocity < 0.0f)
                    {
                        horizontalVelocity += _frictionlessGroundDec;
                    }
                    else
                    {
                        if (horizontalVelocity < _baseCharacterBehaviour.CurrentMovementSpeed *
                            _frictionlessMovementSpeedMultiplier)
                        {
                            if (verticalVelocity > 0.0f)
                                horizontalVelocity += _frictionlessGroundAcc * axisDirAbs * 0.5f;
                            else
                                horizontalVelocity += _frictionlessGroundAcc * axisDirAbs;
                        }
                    }
                }
                else if (_baseCharacterBehaviour.CollidableCharacter.IsFrontSideOnGround ||
                         (_baseCharacterBehaviour.CollidableCharacter.IsBackSideOnGround &&
                          (int)_baseCharacterBehaviour.CurrentHorizontalRotation * Mathf.Sign(horizontalVelocity) <=
                          -1))
                {
                    // With no input, the character stops when the front side touches. It also
                    // stops when the back side touches and the facing value times the velocity
                    // sign is -1 or less. Mathf.Sign(0) is 1, so a zero velocity counts as
                    // positive.
                    horizontalVelocity = 0.0f;
                }
                else
                {
                    // Friction removes at most 0.05 and never flips the sign. Example: 0.03
                    // becomes 0, and -1 becomes -0.95.
                    horizontalVelocity -= Mathf.Min(Mathf.Abs(horizontalVelocity), _frictionlessGroundFrc) *
                                          Mathf.Sign(horizontalVelocity);
                }

                #endregion
            }
            else
            {
                #region World collider ground

                // Here the velocity comes from GetHorizontalVelocity, and every step below picks
                // the ground or air value by IsOnGround.
                horizontalVelocity = _baseCharacterBehaviour.GetHorizontalVelocity();

                if (axisDir < 0.0f)
                {
                    _baseCharacterBehaviour.CurrentHorizontalRotation = HorizontalRotation.Left;

                    // This is the same stop rule as on frictionless ground.
                    if (_baseCharacterBehaviour.CollidableCharacter.IsFrontSideOnGround ||
                        (horizontalVelocity > 0.0f && _baseCharacterBehaviour.CollidableCharacter.IsBackSideOnGround))
                    {
                        horizontalVelocity = 0.0f;
                    }
                    else if (horizontalVelocity > 0.0f)
                    {
                        // When braking against the motion, the step is 2 per call on the ground or
                        // in the air, but 0.35 in the air while a wall jump debuff is set.
                        if (_baseCharacterBehaviour.CollidableCharacter.IsOnGround) horizontalVelocity -= GroundDec;
                        else horizontalVelocity -= AirDec;
                    }
                    else
                    {
                        // For a fractional override, the cap is a lerp from the minimum to the
                        // maximum bound by the direction's magnitude, and above that cap the
                        // velocity is braked instead of accelerated. Example: with bounds of 1.5
                        // and 6 and a magnitude of 0.5, the cap is 3.75, so -5 on the ground
                        // becomes -3.
                        if (axisDirAbs < 0.99f &&
                            horizontalVelocity < -Mathf.Lerp(_minAdjustedSpeed, _maxAdjustedSpeed, axisDirAbs))
                        {
                            if (_baseCharacterBehaviour.CollidableCharacter.IsOnGround) horizontalVelocity += GroundDec;
                            else horizontalVelocity += AirDec;
                        }
                        else if (horizontalVelocity > -_baseCharacterBehaviour.CurrentMovementSpeed)
                        {
                            // Otherwise the velocity accelerates while slower than
                            // CurrentMovementSpeed, and one step can overshoot. Example: -5.9 with
                            // GroundAcc 0.25 becomes -6.15.
                            if (_baseCharacterBehaviour.CollidableCharacter.IsOnGround)
                                horizontalVelocity -= GroundAcc * axisDirAbs;
                            else horizontalVelocity -= AirAcc * axisDirAbs;
                        }
                    }
                }
                else if (axisDir > 0.0f)
                {
                    // This mirrors the left branch with the signs flipped.
                    _baseCharacterBehaviour.CurrentHorizontalRotation = HorizontalRotation.Right;

                    if (_baseCharacterBehaviour.CollidableCharacter.IsFrontSideOnGround ||
                        (horizontalVelocity < 0.0f && _baseCharacterBehaviour.CollidableCharacter.IsBackSideOnGround))
                    {
                        horizontalVelocity = 0.0f;
                    }
                    else if (horizontalVelocity < 0.0f)
                    {
                        if (_baseCharacterBehaviour.CollidableCharacter.IsOnGround) horizontalVelocity += GroundDec;
                        else horizontalVelocity += AirDec;
                    }
                    else
                    {
                        // This is the same reduced cap check as the left branch, for positive
                        // speeds.
                        if (axisDirAbs < 0.99f &&
                            horizontalVelocity > Mathf.Lerp(_minAdjustedSpeed, _maxAdjustedSpeed, axisDirAbs))
                        {
                            if (_baseCharacterBehaviour.CollidableCharacter.IsOnGround) horizontalVelocity -= GroundDec;
                            else horizontalVelocity -= AirDec;
                        }
                        else if (horizontalVelocity < _baseCharacterBehaviour.CurrentMovementSpeed)
                        {
                            if (_baseCharacterBehaviour.CollidableCharacter.IsOnGround)
                                horizontalVelocity += GroundAcc * axisDirAbs;
                            else horizontalVelocity += AirAcc * axisDirAbs;
                        }
                    }
                }
                else if (_baseCharacterBehaviour.CollidableCharacter.IsFrontSideOnGround ||
                         (_baseCharacterBehaviour.CollidableCharacter.IsBackSideOnGround &&
                          (int)_baseCharacterBehaviour.CurrentHorizontalRotation * Mathf.Sign(horizontalVelocity) <=
                          -1))
                {
                    horizontalVelocity = 0.0f;
                }
                else
                {
                    // Friction moves the velocity toward zero without crossing it. The step is 0.5
                    // per call on the ground, 0.12 in the air, and 0.03 in the air while debuffed.
                    if (_baseCharacterBehaviour.CollidableCharacter.IsOnGround)
                        horizontalVelocity -= Mathf.Min(Mathf.Abs(horizontalVelocity), GroundFrc) *
                                              Mathf.Sign(horizontalVelocity);
                    else
                        horizontalVelocity -= Mathf.Min(Mathf.Abs(horizontalVelocity), AirFrc) *
                                              Mathf.Sign(horizontalVelocity);
                }

                #endregion
            }

            // This is reached in every branch whenever CanMove allowed the frame.
            _baseCharacterBehaviour.ApplyHorizontalVelocity(horizontalVelocity);
        }
    }

    /// <summary>
    /// These are optional overrides, where null means keep the value stored on MoveAbility.
    /// MoveAbility's getters read only the three air values.
    /// </summary>
    public class MovementBuff
    {
        public float? GroundDec { get; set; }
        public float? GroundAcc { get; set; }
        public float? GroundFrc { get; set; }

        public float? AirDec { get; set; }
        public float? AirAcc { get; set; }
        public float? AirFrc { get; set; }
    }
}
