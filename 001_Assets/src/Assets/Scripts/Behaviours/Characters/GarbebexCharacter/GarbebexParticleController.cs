/*
 * Turns one character's status changes and ability start events into dust and jump particle
 * effects. Awake caches a BaseParticleItem for each entry of GarbebexParticles and hides every
 * looping effect. OnEnable and OnDisable attach and detach the same handlers, so
 * GarbebexCharacterBehaviour must be able to return the DoubleJump, WallJump and LoopRoll ability
 * scripts at both times. The status and ability handlers lead to OpenAppropriateParticle, which
 * hides all looping effects and then either shows one again or takes a one-shot effect from the
 * ParticleSpawnController pools and gives it back two seconds later.
 */
namespace Assets.Scripts.Behaviours.Characters.GarbebexCharacter
{
    using System.Collections.Generic;
    using Assets.Scripts.Controllers.Audio;
    using Assets.Scripts.Controllers.Common;
    using Assets.Scripts.Controllers.Game;
    using Assets.Scripts.Models.Particle.ParticleItem;
    using Assets.Scripts.Behaviours.Characters;
    using UnityEngine;
    using Assets.Scripts.Behaviours.Characters.Abilities.Action;

    /// <summary>
    /// Drives the hero's dust and jump particles from status changes and ability events; looping
    /// effects live in GarbebexParticles, one-shot effects come from the shared pools.
    /// </summary>
    public class GarbebexParticleController : MonoBehaviour
    {
        /// <summary>
        /// Each value is a child object whose active flag turns a looping effect on or off. Move
        /// and Slide are read by key, and each value needs a BaseParticleItem component; otherwise
        /// the cached entry is null and tinting it fails.
        /// </summary>
        [SerializeField]
        public GarbebexParticlesDictionary GarbebexParticles;

        [Space(10)]
        [Header("Particles Transform")]
        public Transform TransformParticles;

        [Space(10)]
        [Header("Particle Spawn Transforms")]
        public Transform JumpParticleSpawnTransform;
        /// <summary>
        /// Landing dust from a Move-to-Stand change spawns here; jump effects, including the
        /// landing after a jump, use JumpParticleSpawnTransform.
        /// </summary>
        public Transform StandParticleSpawnTransform;

        public GarbebexCharacterBehaviour GarbebexCharacterBehaviour;
        public Rigidbody2D GarbebexRigidbody2D;

        private GameController _gameController;
        /// <summary>
        /// Holds the BaseParticleItem of each GarbebexParticles entry under the same key, so
        /// tinting a loop does not call GetComponent every time.
        /// </summary>
        private Dictionary<CharacterParticleTypes, BaseParticleItem> _garbebexParticleItemsDict;
        /// <summary>
        /// Applied to each effect as it starts. It stays white until ApplyColorTintToAllParicles
        /// changes it, and a loop that is already running keeps its old tint until it is started
        /// again.
        /// </summary>
        private Color _tintColor = Color.white;

        private void Awake()
        {
            // Read once and kept, so Garbebex.Instance and its GameController must exist before
            // this Awake runs; every pooled effect is reached through its ParticleSpawnController.
            _gameController = Garbebex.Instance.GameController;
            _garbebexParticleItemsDict = new Dictionary<CharacterParticleTypes, BaseParticleItem>();

            // A key missing from GarbebexParticles makes the later indexer lookups for Move or Slide
            // throw.
            foreach (var garbebexParticle in GarbebexParticles)
            {
                _garbebexParticleItemsDict.Add(garbebexParticle.Key, garbebexParticle.Value.GetComponent<BaseParticleItem>());
            }

            // Looping effects start hidden and only appear when a status change turns one on.
            SetParticlesStatus(false);
        }

        /// <summary>
        /// The casts require the scripts returned for DoubleJump, WallJump and LoopRoll to be a
        /// JumpAbility, a WallJumpAbility and a LoopRollAbility, or the cast throws. OnDisable must
        /// remove exactly these subscriptions.
        /// </summary>
        private void OnEnable()
        {
            GameController.CharacterDeathStarted += GameController_CharacterDeathStarted;
            // This is a static event, so it fires for every character; the handler skips the
            // other characters' changes.
            BaseCharacterBehaviour.CharacterStatusChangedEvent += GarbebexCharacterBehaviour_CharacterStatusChanged;

            ((JumpAbility)GarbebexCharacterBehaviour.GetAbilityScript(CharacterAbilityTypes.DoubleJump)).JumpStartedEvent += JumpAbility_OnJumpStarted;
            ((WallJumpAbility)GarbebexCharacterBehaviour.GetAbilityScript(CharacterAbilityTypes.WallJump)).WallJumpEvent += WallJumpAbility_OnJumpStarted;
            ((LoopRollAbility)GarbebexCharacterBehaviour.GetAbilityScript(CharacterAbilityTypes.LoopRoll)).LoopRollStarted += LoopRollAbility_OnLoopRollStarted;
        }

        private void OnDisable()
        {
            GameController.CharacterDeathStarted -= GameController_CharacterDeathStarted;
            BaseCharacterBehaviour.CharacterStatusChangedEvent -= GarbebexCharacterBehaviour_CharacterStatusChanged;
            
            ((JumpAbility)GarbebexCharacterBehaviour.GetAbilityScript(CharacterAbilityTypes.DoubleJump)).JumpStartedEvent -= JumpAbility_OnJumpStarted;
            ((WallJumpAbility)GarbebexCharacterBehaviour.GetAbilityScript(CharacterAbilityTypes.WallJump)).WallJumpEvent -= WallJumpAbility_OnJumpStarted;
            ((LoopRollAbility)GarbebexCharacterBehaviour.GetAbilityScript(CharacterAbilityTypes.LoopRoll)).LoopRollStarted -= LoopRollAbility_OnLoopRollStarted;
        }

        /// <summary>
        /// Dead changes nothing here; death is handled by OpenAppropriateDeathParticle. Every other
        /// status first hides all loops. Move and Pushing then show the Move loop, Slide shows the
        /// Slide loop and Jump spawns a pooled jump burst. Stand spawns a landing effect only when
        /// it comes from Move or Jump. For example, Move to Stand hides the Move loop and spawns
        /// one pooled Stand effect at StandParticleSpawnTransform.
        /// </summary>
        private void OpenAppropriateParticle(CharacterStatus prevCharacterStatus, CharacterStatus currentCharacterStatus)
        {
            if (currentCharacterStatus == CharacterStatus.Dead)
            {
                return;
            }

            // Clearing first leaves at most one looping effect visible after each call, because
            // each case turns on no more than one.
            SetParticlesStatus(false);

            switch (currentCharacterStatus)
            {
                case CharacterStatus.Stand:
                    switch (prevCharacterStatus)
                    {
                        case CharacterStatus.Move:
                            var moveToStandParticleItem = _gameController.ParticleSpawnController.GarbebexPooledParticles[CharacterParticleTypes.Stand].GetParticle(StandParticleSpawnTransform.position, Vector2.zero);
                            moveToStandParticleItem.ApplyColorTint(_tintColor);

                            // The lambda captures this exact item, so the delayed DestroyParticle
                            // returns the instance spawned here to the Stand pool it came from.
                            CoroutineController.DoAfterGivenTime(2f, () =>
                            {
                                _gameController.ParticleSpawnController.GarbebexPooledParticles[CharacterParticleTypes.Stand].DestroyParticle(moveToStandParticleItem);
                            });

                            break;
                        case CharacterStatus.Jump:
                            // Landing after a jump reuses the Jump pool and the jump spawn point,
                            // not the Stand pool.
                            var jumpToStandParticleItem = _gameController.ParticleSpawnController.GarbebexPooledParticles[CharacterParticleTypes.Jump].GetParticle(JumpParticleSpawnTransform.position, Vector2.zero);
                            jumpToStandParticleItem.ApplyColorTint(_tintColor);

                            CoroutineController.DoAfterGivenTime(2f, () =>
                            {
                                _gameController.ParticleSpawnController.GarbebexPooledParticles[CharacterParticleTypes.Jump].DestroyParticle(jumpToStandParticleItem);
                            });

                            break;
                    }
                    break;
                case CharacterStatus.Move:
                    GarbebexParticles[CharacterParticleTypes.Move].SetActive(true);
                    _garbebexParticleItemsDict[CharacterParticleTypes.Move].ApplyColorTint(_tintColor);
                    break;
                // Pushing shows the same Move dust loop as walking.
                case CharacterStatus.Pushing:
                    GarbebexParticles[CharacterParticleTypes.Move].SetActive(true);
                    _garbebexParticleItemsDict[CharacterParticleTypes.Move].ApplyColorTint(_tintColor);
                    break;
                case CharacterStatus.Jump:
                    // Each call takes a new pooled instance, so several jumps within two seconds
                    // hold several instances out at once.
                    var particleItem = _gameController.ParticleSpawnController.GarbebexPooledParticles[CharacterParticleTypes.Jump].GetParticle(JumpParticleSpawnTransform.position, Vector2.zero);
                    particleItem.ApplyColorTint(_tintColor);

                    CoroutineController.DoAfterGivenTime(2f, () =>
                    {
                        _gameController.ParticleSpawnController.GarbebexPooledParticles[CharacterParticleTypes.Jump].DestroyParticle(particleItem);
                    });  

                    break;
                case CharacterStatus.Slide:
                    GarbebexParticles[CharacterParticleTypes.Slide].SetActive(true);
                    _garbebexParticleItemsDict[CharacterParticleTypes.Slide].ApplyColorTint(_tintColor);
                    break;
            }
        }

        /// <summary>
        /// Death hides every looping effect and starts no new one.
        /// </summary>
        private void OpenAppropriateDeathParticle(CharacterDeath characterDeath)
        {
            SetParticlesStatus(false);
        }

        /// <summary>
        /// Toggles only the looping children in GarbebexParticles. Pooled one-shot effects already
        /// out are unaffected and go back to their pools on their own timers.
        /// </summary>
        private void SetParticlesStatus(bool active)
        {
            foreach (var garbebexParticle in GarbebexParticles)
            {
                garbebexParticle.Value.SetActive(active);
            }
        }

        /// <summary>
        /// Only stores the color. OpenAppropriateParticle applies it the next time it starts an
        /// effect, so a Move or Slide loop that is already showing keeps its previous tint.
        /// </summary>
        public void ApplyColorTintToAllParicles(Color tintColor)
        {
            _tintColor = tintColor;
        }

        /// <summary>
        /// The death event is static and shared by all characters, so deaths of other characters
        /// are filtered out.
        /// </summary>
        private void GameController_CharacterDeathStarted(BaseCharacterBehaviour baseCharacterBehaviour, CharacterDeath characterDeath)
        {
            if (baseCharacterBehaviour != GarbebexCharacterBehaviour)
                return;

            OpenAppropriateDeathParticle(characterDeath);
        }

        /// <summary>
        /// Filters a status change before OpenAppropriateParticle sees it. On loop-roll ground
        /// every loop is hidden and nothing spawns.
        /// </summary>
        void GarbebexCharacterBehaviour_CharacterStatusChanged(BaseCharacterBehaviour baseCharacterBehaviour, CharacterStatus prevCharacterStatus, CharacterStatus currentCharacterStatus)
        {
            if (baseCharacterBehaviour != GarbebexCharacterBehaviour)
                return;

            if (GarbebexCharacterBehaviour.CollidableCharacter.IsOnLoopRollGround)
            {
                SetParticlesStatus(false);
                return;
            }

            // A change into Jump from anything other than Move or Slide returns with no effect,
            // which leaves jump bursts to the ability handlers below. From Move or Slide it goes
            // on, so the loop is hidden and a jump burst spawns.
            if (currentCharacterStatus == CharacterStatus.Jump)
            {
                switch (prevCharacterStatus)
                {
                    case CharacterStatus.Move:
                    case CharacterStatus.Slide:
                        SetParticlesStatus(false);
                        break;
                    default:
                        return;
                }
            }

            OpenAppropriateParticle(prevCharacterStatus, currentCharacterStatus);
        }

        /// <summary>
        /// The Jump case never reads the previous status, so the Stand passed here has no effect on
        /// the result.
        /// </summary>
        private void JumpAbility_OnJumpStarted()
        {
            OpenAppropriateParticle(CharacterStatus.Stand, CharacterStatus.Jump);
        }

        /// <summary>
        /// A wall jump spawns the same pooled jump burst as a normal jump. The Slide argument is
        /// not read by the Jump case.
        /// </summary>
        private void WallJumpAbility_OnJumpStarted()
        {
            OpenAppropriateParticle(CharacterStatus.Slide, CharacterStatus.Jump);
        }

        /// <summary>
        /// The start of a loop roll also spawns the pooled jump burst at the jump spawn point.
        /// </summary>
        private void LoopRollAbility_OnLoopRollStarted()
        {
            OpenAppropriateParticle(CharacterStatus.Stand, CharacterStatus.Jump);
        }
    }
}
