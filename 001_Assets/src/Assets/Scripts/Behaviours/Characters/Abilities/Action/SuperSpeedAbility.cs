/*
 * Implements a charged dash. Pressing SuperSpeed while grounded and nearly still starts a charge,
 * which zeroes horizontal velocity and disables related abilities. Releasing the button launches
 * the character along its facing at 15 speed per second of charge. Any horizontal velocity during
 * the charge cancels it, and a new charge is refused until 0.2 s after the last launch or cancel.
 * ChargeState exposes the progress for a display.
 */
using Assets.Scripts.Behaviours.Characters.GarbebexCharacter;
using Assets.Scripts.Controllers.Audio;
using GarbebexDll.Helpers.Enums;
using UnityEngine;

namespace Assets.Scripts.Behaviours.Characters.Abilities.Action
{
    public class SuperSpeedAbility : BaseAbility, IConditionalAbility, IControlLockable
    {
        private bool _onCharging;

        //Variable from start of the charge
        private float _lastChargingTime;
        private float _lastSpeedTime;
        private float _totalPassedTime;

        private const float _superSpeedMultiplier = 15f;
        private const float _superSpeedMinAmount = 7.5f;
        private const float _superSpeedMaxAmount = 20f;

        private const float _slideTolerance = 0.15f;

        public bool ControlLock { get; set; }

        public float ChargeState
        {
            // Charge progress runs from 0 to 1, or is -1 when not charging. Example: 0.8 s gives
            // 12/20 = 0.6, while 2 s reaches the cap of 20 and gives 1.
            get { return _onCharging ? Mathf.Min(_totalPassedTime * _superSpeedMultiplier,_superSpeedMaxAmount)/_superSpeedMaxAmount : -1f; }
        }

        protected override void Update()
        {
            if (!_baseCharacterBehaviour.CanMove)
                return;

            if (!ControlLock && _playerInput.GetButtonDown("SuperSpeed") && !_onCharging && CanPerform)
            {
                // The cooldown is measured from the last launch or cancel, and the charge sound
                // below plays even when this check refuses the press.
                if (Time.time - _lastSpeedTime >= 0.2f)
                {
                    //Set the last charging time to the current and activate the charging state
                    _lastChargingTime = Time.time;
                    _onCharging = true;

                    StartCharging();
                    SetRelatedPhysics(false);
                }

                GarbebexAudioController.Instance.PlayGarbebexSuperSpeedChargeEffect();
            }

            if (_onCharging)
            {
                // The facing can still turn during the charge, and it decides the launch
                // direction.
                var horizontalRaw = _playerInput.GetAxisRaw("Move");

                if (horizontalRaw < 0.0f)
                {
                    _baseCharacterBehaviour.CurrentHorizontalRotation = HorizontalRotation.Left;
                }
                else if (horizontalRaw > 0.0f)
                {
                    _baseCharacterBehaviour.CurrentHorizontalRotation = HorizontalRotation.Right;
                }

                _totalPassedTime = Time.time - _lastChargingTime;

                // StartCharging zeroed the velocity, so any horizontal velocity here counts as a
                // hit, which cancels the charge without launching.
                if (Mathf.Abs(_baseCharacterBehaviour.GetHorizontalVelocity()) > Mathf.Epsilon)
                {
                    //Player has hit something during the charging phase so cancel it automatically
                    _lastSpeedTime = Time.time;
                    _onCharging = false;
                    _baseCharacterBehaviour.IsCharging = false;

                    SetRelatedPhysics(true);

                    GarbebexAudioController.Instance.StopGarbebexSuperSpeedChargeEffect();
                }
                else if (!ControlLock && _playerInput.GetButtonUp("SuperSpeed"))
                {
                    //The super speed charging is done and will start speeding
                    _lastSpeedTime = Time.time;
                    // A release is seen only while ControlLock is clear, because GetButtonUp
                    // reports it for just that frame.
                    _onCharging = false;

                    StartSpeeding();

                    SetRelatedPhysics(true);

                    GarbebexAudioController.Instance.StopGarbebexSuperSpeedChargeEffect();
                    GarbebexAudioController.Instance.PlayGarbebexSuperSpeedEffect();
                }
            }
        }

        private void StartCharging()
        {
            _baseCharacterBehaviour.ApplyHorizontalVelocity(0f);
            _baseCharacterBehaviour.IsCharging = true;
        }

        private void StartSpeeding()
        {
            // A charge shorter than 0.5 s (under 7.5) launches at 0, and longer charges cap at 20,
            // reached after about 1.33 s. Example: 1 s gives 15, signed by the facing.
            var calculatedSuperSpeedAmount = _totalPassedTime * _superSpeedMultiplier;

            if (calculatedSuperSpeedAmount < _superSpeedMinAmount)
                calculatedSuperSpeedAmount = 0.0f;
            else if (calculatedSuperSpeedAmount > _superSpeedMaxAmount)
                calculatedSuperSpeedAmount = _superSpeedMaxAmount;

            //Run the super speed code with the currect rotation direction
            _baseCharacterBehaviour.ApplyHorizontalVelocity((int) _baseCharacterBehaviour.CurrentHorizontalRotation *
                                                        calculatedSuperSpeedAmount);
            _baseCharacterBehaviour.IsCharging = false;
        }


        public bool CanPerform
        {
            get
            {
                // The character must be nearly still (within 0.15, read from the rigidbody), on
                // the ground and enabled.
                return Mathf.Abs(_baseCharacterBehaviour.GetHorizontalVelocityFromRigidbody()) <=
                       _slideTolerance &&
                       _baseCharacterBehaviour.CollidableCharacter.IsOnGround && enabled;
            }
        }

        /// <summary>
        /// This cancels a charge from outside without launching and restarts the cooldown, like the
        /// hit cancel in Update.
        /// </summary>
        public void ResetCharging()
        {
            _lastSpeedTime = Time.time;
            _onCharging = false;
            _baseCharacterBehaviour.IsCharging = false;
            SetRelatedPhysics(true);
        }
    }
}
