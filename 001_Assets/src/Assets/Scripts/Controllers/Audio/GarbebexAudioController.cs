/*
 * Turns character, level, menu and trigger events into calls on a shared AudioController, and
 * picks which effect source and clip each sound uses. Awake sets the static instance and
 * subscribes to the character, level, volume and voice-trigger events. It also fixes the list of
 * three general character sources that many one-shot sounds rotate through. Level load and unload
 * swap the active AudioListener and start or stop the per-level ambiance and deep effects. Looping
 * sounds such as rolling, sliding, pushing and hot-roof are started by some handlers and ended by
 * others, so status changes and deaths go through the stop helpers to keep loops from outliving
 * the action.
 */
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Behaviours.Characters;
using Assets.Scripts.Controllers.Game;
using Assets.Scripts.Models.Game.Collidable;
using UnityEngine;
using System;

namespace Assets.Scripts.Controllers.Audio
{
    public class GarbebexAudioController : MonoBehaviour
    {
        /// <summary>
        /// Assigned in Awake with no check, so the last instance to wake is the one that other
        /// scripts reach through it, HalloweenSoundEffectController among them.
        /// </summary>
        public static GarbebexAudioController Instance;

        public AudioController AudioController;
        public AudioListener GeneralAudioListener;
        /// <summary>
        /// The two level handlers keep this opposite to GeneralAudioListener, so only one listener
        /// is active at a time.
        /// </summary>
        [HideInInspector] public AudioListener CharacterAudioListener;
        /// <summary>
        /// Target of the cable clips played by ElectricEffectCoroutine.
        /// </summary>
        [HideInInspector] public AudioSource ElectricAudioSource;

        private Garbebex _garbebex;
        /// <summary>
        /// Position in the double-jump cycle used by PlayDoubleJumpAudio. It starts at 1, so the
        /// first cycle has one fewer varied clip than later ones.
        /// </summary>
        private int _jumpEffectCount = 1;
        /// <summary>
        /// The three general character sources, in the order FindAvailableGeneralAudioSource tries
        /// them and StopGeneralAudioSource scans them. GeneralGarbebex comes first, so it is
        /// preferred when idle and also serves as the fallback when all are busy.
        /// </summary>
        private List<EffectAudioSourceTypes> effectaudioSourceList;
        /// <summary>
        /// Reference time for the 1.05-second check in DoubleJumpTimeCoroutine.
        /// </summary>
        private DateTime _doubleJumpStartTime;

        /// <summary>
        /// Set when the push grunt plays, so a held push repeats only the pushing loop. It is
        /// cleared on Stand, Jump and Leaning.
        /// </summary>
        private bool _garbebexPushEffectIsPlayed;
        /// <summary>
        /// Keeps PlayHotRoofEffect from starting its clips again until StopHotRoofEffect clears it.
        /// </summary>
        private bool _isHotRoofEffectsPlayed;
        /// <summary>
        /// Keeps PlayBarrelRollingEffect from restarting the loop on repeat calls. It is cleared on
        /// level unload.
        /// </summary>
        private bool _barrelRollingPlaying;
        
        
        private void Awake()
        {
            Instance = this;

            // Read once here; the handlers reach the GameController and current character through
            // it.
            _garbebex = Garbebex.Instance;

            // These static events are subscribed here and never unsubscribed, so a second instance
            // would receive every event too.
            BaseCharacterBehaviour.CharacterStatusChangedEvent += CharacterStatusChangedEvent;
            BaseCharacterBehaviour.MoveStatusChanged += BaseCharacterBehaviourOnMoveStatusChanged;
            GameController.LevelLoaded += GameControllerOnLevelLoaded;
            GameController.LevelUnloaded += GameControllerOnLevelUnloaded;
            AudioController.VolumeChanged += AudioControllerOnVolumeChanged;
            VoiceTriggerController.VoiceTriggerEvent += VoiceTriggerEvent;

            effectaudioSourceList = new List<EffectAudioSourceTypes>()
            {
                EffectAudioSourceTypes.GeneralGarbebex,
                EffectAudioSourceTypes.GeneralGarbebex2,
                EffectAudioSourceTypes.GeneralGarbebex3
            };

            // Status flags follow the stored volumes: at 0.1 or below a channel is marked off. For
            // example, an effect volume of 0.08 sets effects to Off.
            AudioController.SetEffectStatus(AudioController.GetVoiceVolume(VoiceTypes.Effect) > 0.1f
                ? EffectStatus.On : EffectStatus.Off);
            AudioController.SetMusicStatus(AudioController.GetVoiceVolume(VoiceTypes.Music) > 0.1f
                ? MusicStatus.On : MusicStatus.Off);
        }

        /// <summary>
        /// Level music is skipped when music is off or its volume is at or below 0.1; the
        /// listeners are swapped and the deep effects asked for either way.
        /// </summary>
        public void GameControllerOnLevelLoaded(int levelId)
        {
            GeneralAudioListener.enabled = false;
            CharacterAudioListener.enabled = true;

            if (AudioController.GetMusicStatus() == MusicStatus.On
                && AudioController.GetVoiceVolume(VoiceTypes.Music) > 0.1f)
            {
                // Both tracks fade in over 2 seconds, and back ambiance is requested looped.
                PlayInGameBackAmbianceMusic(levelId, true, true, 2);
                PlayInGameFrontAmbianceMusic(levelId, false, true, 2);
            }

            // Only levels 10 and 12 make PlayFranceDeepEffects play anything; for 8, 9, 11 and
            // higher ids it plays nothing.
            if (levelId >= 8)
                PlayFranceDeepEffects(levelId);
        }

        private void GameControllerOnLevelUnloaded(int levelId)
        {
            // A restart leaves the listeners, ambiance, barrel flag and deep effects as they are.
            if (_garbebex.GameController.IsGameRestarted)
            {
                return;
            }

            GeneralAudioListener.enabled = true;
            CharacterAudioListener.enabled = false;

            // Cleared so the next level can start the barrel loop again.
            _barrelRollingPlaying = false;
            // The deep effects and the barrel loop share a channel; they end with the level.
            AudioController.StopEffect(EffectAudioSourceTypes.FranceDeepEffects);

            StopInGameBackAmbianceMusic();
            StopInGameFrontAmbianceMusic();
        }

        private void VoiceTriggerEvent(VoiceTriggerType voiceTriggerType)
        {
            // TrainStation plays a one-shot on GeneralInGame, TreasureTrigger only logs, and any
            // other value does nothing.
            switch (voiceTriggerType)
            {
                case VoiceTriggerType.TrainStation:
                    Debug.LogError("VoiceTriggerEvent TrainStation");
                    AudioController.PlayEffect(EffectAudioSourceTypes.GeneralInGame, EffectAudioClipTypes.TrainStation);
                    break;
                case VoiceTriggerType.TreasureTrigger:
                    Debug.LogError("VoiceTriggerEvent TreasureTrigger");
                    break;
            }
        }

        /// <summary>
        /// MoveStatus.Drift swaps the rolling loop for a single drift clip, Roll does the reverse,
        /// and any other status silences both.
        /// </summary>
        private void BaseCharacterBehaviourOnMoveStatusChanged(MoveStatus moveStatus)
        {
            switch (moveStatus)
            {
                case MoveStatus.Drift:
                    StopBallRollingEffect();
                    PlayBallDriftEffect();
                    break;
                case MoveStatus.Roll:
                    StopBallDriftEffect();
                    PlayBallRollingEffect();
                    break;
                default:
                    StopBallDriftEffect();
                    StopBallRollingEffect();
                    break;
            }
        }

        private void CharacterStatusChangedEvent(BaseCharacterBehaviour characterBehaviour, CharacterStatus previousStatus, CharacterStatus currentStatus)
        {
            // Events arrive for every character; only the one the GameController currently
            // controls is voiced.
            if (characterBehaviour != _garbebex.GameController.CurrentCharacterBehaviour)
                return;

            var collidableCharacter = _garbebex.GameController.CurrentCharacterBehaviour.CollidableCharacter;
            // Leaving Jump while on the ground counts as a landing. The flying timer is stopped
            // and the landing thump is chosen by the last fall speed, taken as an absolute value
            // so a signed speed still maps to a band.
            if (previousStatus == CharacterStatus.Jump && collidableCharacter.IsOnGround)
            {
                // StopCoroutine with a string stops coroutines started under that name, which
                // cancels a pending flying clip.
                StopCoroutine("DoubleJumpTimeCoroutine");

                var fallSpeed = Math.Abs(_garbebex.GameController.CurrentCharacterBehaviour.LastFallSpeed);
                PlayBallFallEffect(fallSpeed);
            }

            switch (currentStatus)
            {
                // Stand, Jump and Leaning end every movement loop and clear the push flag, so the
                // next push plays the grunt again.
                case CharacterStatus.Stand:
                    _garbebexPushEffectIsPlayed = false;
                    StopBoxPushingEffect();

                    StopBallDriftEffect();
                    StopBallRollingEffect();

                    StopGarbebexSlidingEffect();

                    break;
                case CharacterStatus.Bored:
                    PlayGarbebexBoredEffect();
                    break;
                case CharacterStatus.Happy:
                    break;
                // Moving ends only sliding; the pushing and ball loops keep running.
                case CharacterStatus.Move:
                    StopGarbebexSlidingEffect();
                    break;
                case CharacterStatus.Charge:
                    break;
                case CharacterStatus.Jump:
                    _garbebexPushEffectIsPlayed = false;
                    StopBoxPushingEffect();

                    StopBallDriftEffect();
                    StopBallRollingEffect();

                    StopGarbebexSlidingEffect();
                    break;
                case CharacterStatus.Stick:
                    break;
                case CharacterStatus.Slide:
                    PlayGarbebexSlidingEffect();
                    break;
                case CharacterStatus.Climb:
                    break;
                case CharacterStatus.Dead:
                    break;
                case CharacterStatus.Look:
                    break;
                // Pushing ends only the ball sounds. The pushing loop itself is left to
                // PlayBoxPushingEffect and StopBoxPushingEffect.
                case CharacterStatus.Pushing:
                    StopBallDriftEffect();
                    StopBallRollingEffect();
                    break;
                case CharacterStatus.Leaning:
                    _garbebexPushEffectIsPlayed = false;
                    StopBoxPushingEffect();

                    StopBallDriftEffect();
                    StopBallRollingEffect();

                    StopGarbebexSlidingEffect();
                    break;
            }
        }

        /// <summary>
        /// Stops the four looping character sounds: pushing, drift, rolling and sliding. It leaves
        /// _garbebexPushEffectIsPlayed unchanged.
        /// </summary>
        private void StopGarbebexEffects()
        {
            StopBoxPushingEffect();
            StopBallDriftEffect();
            StopBallRollingEffect();
            StopGarbebexSlidingEffect();
        }

        public void PlayCharacterDeathEffect(CharacterDeath deathType)
        {
            // Loops are cut first so the death clip does not play over rolling or pushing. A
            // Barrel death gets no clip here.
            StopGarbebexEffects();

            switch (deathType)
            {
                case CharacterDeath.Heat:
                    AudioController.PlayEffect(EffectAudioSourceTypes.Death, EffectAudioClipTypes.HeatBurst);
                    break;
                case CharacterDeath.Burst:
                    AudioController.PlayEffect(EffectAudioSourceTypes.Death, EffectAudioClipTypes.BurstDeath);
                    break;
                case CharacterDeath.Electrocution:
                    AudioController.PlayEffect(EffectAudioSourceTypes.Death, EffectAudioClipTypes.ElectricDeath);
                    break;
                case CharacterDeath.Scare:
                    AudioController.PlayEffect(EffectAudioSourceTypes.Death, EffectAudioClipTypes.LaserDeath);
                    break;
                case CharacterDeath.Barrel:
                    break;
            }
        }

        public void PlayMainMenuMusic()
        {
            // Menu music starts looped at full volume while both ambiance tracks fade out over 2
            // seconds.
            AudioController.PlayMusic(MusicAudioSourceTypes.MainMenu, MusicAudioClipTypes.MainMenu, 1, true);
            StopInGameFrontAmbianceMusic(true, 2);
            StopInGameBackAmbianceMusic(true, 2);
        }

        public void StopMainMenuMusic()
        {
            AudioController.StopMusic(MusicAudioSourceTypes.MainMenu, true, 2);
        }

        public void PlayInGameFrontAmbianceMusic(int levelId, bool isLoop = false, bool isFade = false,
            float fadeTime = 1, float volume = 1, ulong delay = 0)
        {
            // Level 10 is the only level with a front ambiance: it plays the sewage effect clip as
            // a loop on the front ambiance music source. Every other level returns with nothing
            // played.
            if (levelId == 10)
            {
                AudioController.PlayEffect(
                    AudioController.MusicAudioSources[MusicAudioSourceTypes.InGameFrontAmbiance],
                    EffectAudioClipTypes.FranceSewage, isLoop: true);
                return;
            }
        }

        /// <summary>
        /// The clip is cleared only inside the stop callback, after any fade; without a fade the
        /// source is stopped right away.
        /// </summary>
        public void StopInGameFrontAmbianceMusic(bool isFade = false, float fadeTime = 1, Action callback = null)
        {
            AudioController.StopMusic(MusicAudioSourceTypes.InGameFrontAmbiance, isFade, fadeTime,
                () =>
                {
                    AudioController.MusicAudioSources[MusicAudioSourceTypes.InGameFrontAmbiance].clip = null;
                    callback?.Invoke();
                });
            if (!isFade)
                AudioController.MusicAudioSources[MusicAudioSourceTypes.InGameFrontAmbiance].Stop();
        }

        public void PlayInGameBackAmbianceMusic(int levelId, bool isLoop = false, bool isFade = false,
            float fadeTime = 1, float volume = 1, ulong delay = 0)
        {
            // Levels map to clips as follows: 1 and 2 Brazil, 3 beach, 4 and 9 night, 5 and 6
            // Mexico fest, 7 and 8 Mexico hot, 11 France rain. Levels 10, 12 and any unlisted id
            // play no back ambiance. For example, level 8 loads MexicoHot looped with the 2-second
            // fade that GameControllerOnLevelLoaded passes.
            switch (levelId)
            {
                case 1:
                case 2:
                    AudioController.PlayMusic(MusicAudioSourceTypes.InGameBackAmbiance,
                        MusicAudioClipTypes.BrazilAmbiance, volume, isLoop, delay, isFade, fadeTime);
                    break;

                case 3:
                    AudioController.PlayMusic(MusicAudioSourceTypes.InGameBackAmbiance,
                        MusicAudioClipTypes.BeachAmbiance, volume, isLoop, delay, isFade, fadeTime);
                    break;

                case 4:
                    AudioController.PlayMusic(MusicAudioSourceTypes.InGameBackAmbiance,
                        MusicAudioClipTypes.NightAmbiance, volume, isLoop, delay, isFade, fadeTime);
                    break;

                case 5:
                    AudioController.PlayMusic(MusicAudioSourceTypes.InGameBackAmbiance, MusicAudioClipTypes.MexicoFest,
                        volume, isLoop, delay, isFade, fadeTime);
                    break;

                case 6:
                    AudioController.PlayMusic(MusicAudioSourceTypes.InGameBackAmbiance, MusicAudioClipTypes.MexicoFest,
                        volume, isLoop, delay, isFade, fadeTime);
                    break;

                case 7:
                case 8:
                    AudioController.PlayMusic(MusicAudioSourceTypes.InGameBackAmbiance, MusicAudioClipTypes.MexicoHot,
                        volume, isLoop, delay, isFade, fadeTime);
                    break;

                case 9:
                    AudioController.PlayMusic(MusicAudioSourceTypes.InGameBackAmbiance, MusicAudioClipTypes.NightAmbiance,
                        volume, isLoop, delay, isFade, fadeTime);
                    break;

                case 10:
                    break;

                case 11:
                    AudioController.PlayMusic(MusicAudioSourceTypes.InGameBackAmbiance,
                        MusicAudioClipTypes.FranceRain, volume, isLoop, delay, isFade, fadeTime);
                    break;
                case 12:
                    break;
            }
        }

        public void StopInGameBackAmbianceMusic(bool isFade = false, float fadeTime = 1, Action callback = null)
        {
            // Same sequence as the front version: the clip is cleared only in the stop callback,
            // and an immediate Stop follows when no fade is asked for.
            AudioController.StopMusic(MusicAudioSourceTypes.InGameBackAmbiance, isFade, fadeTime,
                () =>
                {
                    AudioController.MusicAudioSources[MusicAudioSourceTypes.InGameBackAmbiance].clip = null;
                    callback?.Invoke();
                });
            if (!isFade)
                AudioController.MusicAudioSources[MusicAudioSourceTypes.InGameBackAmbiance].Stop();
        }

        #region Character Effects

        public void PlayFirstJumpAudio()
        {
            // Random.Range with ints excludes the upper bound, so this yields 1 or 2 and each clip
            // is equally likely.
            var randomNum = UnityEngine.Random.Range(1, 3);
            AudioController.PlayEffect(EffectAudioSourceTypes.FirstJump,
                randomNum == 1 ? EffectAudioClipTypes.FirstJump1 : EffectAudioClipTypes.FirstJump2);
        }

        public void PlayWallJumpAudio()
        {
            // Uses the same source and clips as the first jump.
            var randomNum = UnityEngine.Random.Range(1, 3);
            AudioController.PlayEffect(EffectAudioSourceTypes.FirstJump,
                randomNum == 1 ? EffectAudioClipTypes.FirstJump1 : EffectAudioClipTypes.FirstJump2);
        }

        public void PlayDoubleJumpAudio()
        {
            // Cycle trace starting at 1: counts 1 to 3 play a random DoubleJump1 to DoubleJump5
            // (Range(1, 6) gives 1 to 5), and counts 4 and 5 play the plain DoubleJump. Reaching 6
            // resets the count to 0. Later cycles run from 0, which gives four varied clips and
            // then two plain ones.
            if (_jumpEffectCount <= 3)
            {
                var randomNum = UnityEngine.Random.Range(1, 6);
                var enumString = string.Format("DoubleJump{0}", randomNum);
                // Enum.Parse matches the built name ignoring case and throws ArgumentException if
                // no member has that name.
                var effectAudioClip = (EffectAudioClipTypes) Enum.Parse(typeof(EffectAudioClipTypes), enumString,
                    true);
                AudioController.PlayEffect(EffectAudioSourceTypes.DoubleJump, effectAudioClip);
                _jumpEffectCount++;
            }
            else
            {
                AudioController.PlayEffect(EffectAudioSourceTypes.DoubleJump, EffectAudioClipTypes.DoubleJump);
                _jumpEffectCount++;
                if (_jumpEffectCount >= 6)
                {
                    _jumpEffectCount = 0;
                }
            }
        }

        /// <summary>
        /// Checks every 0.3 seconds whether 1.05 seconds have passed since _doubleJumpStartTime,
        /// and plays the flying clip at most once per run. It loops until stopped by name, as on
        /// landing.
        /// </summary>
        private IEnumerator DoubleJumpTimeCoroutine()
        {
            bool isEffectStarted = false;

            while (true)
            {
                TimeSpan timediff = (DateTime.Now - _doubleJumpStartTime);
                if (timediff.TotalSeconds >= 1.05 & !isEffectStarted)
                {
                    isEffectStarted = true;
                    PlayGarbebexFlyingEffect();
                }

                yield return new WaitForSeconds(0.3f);
            }
        }

        public void PlayBoxCrashEffect()
        {
            PlayGarbebexAuchAffect();
            // When BoxCrash is still playing, the new crash goes to a general source so the
            // earlier one is not cut off.
            var isPlaying = AudioController.EffectAudioSources[EffectAudioSourceTypes.BoxCrash].isPlaying;
            AudioController.PlayEffect(isPlaying
                ? FindAvailableGeneralAudioSource()
                : EffectAudioSourceTypes.BoxCrash, EffectAudioClipTypes.BoxCrash);
        }

        public void PlayBoxPushingEffect(bool isBigBox)
        {
            // The grunt plays once per push, while the quiet pushing loop is requested on every
            // call.
            if (!_garbebexPushEffectIsPlayed)
            {
                _garbebexPushEffectIsPlayed = true;
                PlayGarbebexPushEffect();
            }

            AudioController.PlayEffect(EffectAudioSourceTypes.BoxPushing,
                isBigBox ? EffectAudioClipTypes.BocPushingStrong : EffectAudioClipTypes.BoxPushingLow, 0.1f, true);
        }

        public void StopBoxPushingEffect()
        {
            AudioController.StopEffect(EffectAudioSourceTypes.BoxPushing, false, 0.05f);
        }

        public void PlayBoxImpactEffect(bool isBigBox)
        {
            AudioController.PlayEffect(EffectAudioSourceTypes.BoxImpact,
                isBigBox ? EffectAudioClipTypes.BoxImpactStrong : EffectAudioClipTypes.BoxImpactLow);
        }

        public void PlayCoinCollectAudio()
        {
            // Adds an offset of 0 to 4 to CoinCollect1's enum value, and the clip goes to the
            // first idle spare source.
            var randomNumber = UnityEngine.Random.Range(0, 5);
            AudioController.PlayEffect(FindAvailableAudioSource(), EffectAudioClipTypes.CoinCollect1 + randomNumber);
        }

        /// <summary>
        /// Returns the first entry of EmptyEffectAudioSources that is not playing, or null when
        /// every entry is playing or the list is empty.
        /// </summary>
        AudioSource FindAvailableAudioSource()
        {
            for (int i = 0; i < AudioController.EmptyEffectAudioSources.Count; i++)
            {
                if (!AudioController.EmptyEffectAudioSources[i].isPlaying)
                {
                    return AudioController.EmptyEffectAudioSources[i];
                }
            }

            return null;
        }

        public void PlayBallRollingEffect()
        {
            var randomNumber = UnityEngine.Random.Range(1, 3);
            AudioController.PlayEffect(EffectAudioSourceTypes.BallRolling,
                randomNumber == 1 ? EffectAudioClipTypes.BallRolling1 : EffectAudioClipTypes.BallRolling2, 0.8f,
                true);
        }

        public void StopBallRollingEffect()
        {
            AudioController.StopEffect(EffectAudioSourceTypes.BallRolling, false, 0.05f);
        }

        public void PlayBallDriftEffect()
        {
            AudioController.PlayEffect(EffectAudioSourceTypes.BallDrift, EffectAudioClipTypes.BallDriftShort1, 0.2f);
        }

        public void StopBallDriftEffect()
        {
            AudioController.StopEffect(EffectAudioSourceTypes.BallDrift, false, 0.05f);
        }

        public void PlayBallFallEffect(float fallSpeed)
        {
            // Speed bands: (0, 10] plays BallLeapMed1, (10, 13] plays BallLeapMed3, and above 13
            // plays BallLeapMax2; 0 plays nothing. For example, 12.4 falls in the middle band and
            // plays BallLeapMed3 at half volume.
            if (fallSpeed > 0 && fallSpeed <= 10)
            {
                AudioController.PlayEffect(EffectAudioSourceTypes.BallFall, EffectAudioClipTypes.BallLeapMed1, 0.5f);
            }
            else if (fallSpeed > 10 && fallSpeed <= 13)
            {
                AudioController.PlayEffect(EffectAudioSourceTypes.BallFall, EffectAudioClipTypes.BallLeapMed3, 0.5f);
            }
            else if (fallSpeed > 13)
            {
                AudioController.PlayEffect(EffectAudioSourceTypes.BallFall, EffectAudioClipTypes.BallLeapMax2, 0.5f);
            }
        }

        public void PlayGarbebexSuperSpeedChargeEffect()
        {
            // Charge and super speed each use their own general source, so stopping one leaves the
            // other playing.
            AudioController.PlayEffect(EffectAudioSourceTypes.GeneralGarbebex2, EffectAudioClipTypes.SuperSpeedCharge);
        }

        public void StopGarbebexSuperSpeedChargeEffect()
        {
            AudioController.StopEffect(EffectAudioSourceTypes.GeneralGarbebex2);
        }

        public void PlayGarbebexSuperSpeedEffect()
        {
            AudioController.PlayEffect(EffectAudioSourceTypes.GeneralGarbebex, EffectAudioClipTypes.SuperSpeedy);
        }

        public void StopGarbebexSuperSpeedEffect()
        {
            AudioController.StopEffect(EffectAudioSourceTypes.GeneralGarbebex);
        }

        public void PlayGarbebexAouuEffect()
        {
            // Skips rather than interrupting whatever GeneralGarbebex already plays.
            if (AudioController.EffectAudioSources[EffectAudioSourceTypes.GeneralGarbebex].isPlaying)
                return;

            AudioController.PlayEffect(EffectAudioSourceTypes.GeneralGarbebex, EffectAudioClipTypes.GarbebexAouu);
        }

        public void PlayGarbebexAuchAffect()
        {
        }

        public void PlayGarbebexPushEffect()
        {
            var randomNum = UnityEngine.Random.Range(1, 3);
            AudioController.PlayEffect(FindAvailableGeneralAudioSource(),
                randomNum == 1 ? EffectAudioClipTypes.GarbebexPush1 : EffectAudioClipTypes.GarbebexPush2);
        }

        public void PlayGarbebexBoredEffect()
        {
            var randomNum = UnityEngine.Random.Range(1, 3);
            AudioController.PlayEffect(FindAvailableGeneralAudioSource(),
                randomNum == 1 ? EffectAudioClipTypes.GarbebexBored1 : EffectAudioClipTypes.GarbebexBored2);
        }

        public void PlayHotRoofEffect()
        {
            // The HotRoof one-shot needs GeneralGarbebex2 idle, and the loop needs GeneralGarbebex
            // idle. Because GeneralGarbebex is first in the list, the loop lands on it. Only the
            // loop branch sets the flag, so while GeneralGarbebex stays busy, a later call can
            // start the one-shot again once GeneralGarbebex2 is silent.
            if (!AudioController.EffectAudioSources[EffectAudioSourceTypes.GeneralGarbebex2].isPlaying &&
                !_isHotRoofEffectsPlayed)
            {
                AudioController.PlayEffect(EffectAudioSourceTypes.GeneralGarbebex2, EffectAudioClipTypes.HotRoof);
            }

            if (!AudioController.EffectAudioSources[EffectAudioSourceTypes.GeneralGarbebex].isPlaying &&
                !_isHotRoofEffectsPlayed)
            {
                _isHotRoofEffectsPlayed = true;
                AudioController.PlayEffect(FindAvailableGeneralAudioSource(), EffectAudioClipTypes.HotRoofLoop, 1, true);
            }
        }

        public void StopHotRoofEffect()
        {
            _isHotRoofEffectsPlayed = false;
            // Stops any general source holding the loop clip. Clearing the flag lets the next call
            // start both clips again.
            StopGeneralAudioSource(EffectAudioClipTypes.HotRoofLoop);
        }

        public void PlayGarbebexFlyingEffect()
        {
            var randomNum = UnityEngine.Random.Range(1, 3);
            AudioController.PlayEffect(FindAvailableGeneralAudioSource(),
                randomNum == 1 ? EffectAudioClipTypes.Flying1 : EffectAudioClipTypes.flying2);
        }

        public void PlayGarbebexSlidingEffect()
        {
            // Sliding reuses the drift clip, looped quietly on its own source so it can run
            // alongside the ball drift.
            AudioController.PlayEffect(EffectAudioSourceTypes.GarbebexSlide, EffectAudioClipTypes.BallDriftShort1, 0.15f,
                true);
        }

        public void StopGarbebexSlidingEffect()
        {
            AudioController.StopEffect(EffectAudioSourceTypes.GarbebexSlide, false, 0.05f);
        }

        public void PlayLevelFinishCelebrateEffect()
        {
            AudioController.PlayEffect(FindAvailableGeneralAudioSource(), EffectAudioClipTypes.LevelFinishCelebrate,0.75f);
        }

        /// <summary>
        /// Returns the first idle general source in list order; when all three are busy it reuses
        /// GeneralGarbebex, cutting off what it plays.
        /// </summary>
        private EffectAudioSourceTypes FindAvailableGeneralAudioSource()
        {
            for (int i = 0; i < effectaudioSourceList.Count; i++)
            {
                if (!AudioController.EffectAudioSources[effectaudioSourceList[i]].isPlaying)
                {
                    return effectaudioSourceList[i];
                }
            }

            return EffectAudioSourceTypes.GeneralGarbebex;
        }

        private void StopGeneralAudioSource(EffectAudioClipTypes effectAudioClipType)
        {
            // Stops every general source whose assigned clip is the one registered for the given
            // type, whether or not it is still playing.
            for (int i = 0; i < effectaudioSourceList.Count; i++)
            {
                if (AudioController.EffectAudioSources[effectaudioSourceList[i]].clip ==
                    AudioController.EffectAudioClips[effectAudioClipType])
                {
                    AudioController.EffectAudioSources[effectaudioSourceList[i]].Stop();
                }
            }
        }

        #endregion

        #region FrontObjectEffects

        public void PlayTrampolineEffect()
        {
            // Range(1, 5) gives Trampoline1 to Trampoline4.
            var randomNum = UnityEngine.Random.Range(1, 5);
            var enumString = string.Format("Trampoline{0}", randomNum);
            var effectAudioClip = (EffectAudioClipTypes) Enum.Parse(typeof(EffectAudioClipTypes), enumString, true);
            AudioController.PlayEffect(EffectAudioSourceTypes.Trampoline, effectAudioClip);
        }

        public void PlayCheckpointPassEffect()
        {
            var randomNum = UnityEngine.Random.Range(1, 3);
            // Plays on GeneralGarbebex directly, without searching for an idle source.
            AudioController.PlayEffect(EffectAudioSourceTypes.GeneralGarbebex,
                randomNum == 1 ? EffectAudioClipTypes.CheckpointPass1 : EffectAudioClipTypes.CheckpointPass2, 0.5f);
        }

        public void PlayCrabEffect(AudioSource audioSource)
        {
            // Object sounds use the caller's own AudioSource, so their placement and 3D settings
            // come from that object.
            AudioController.Instance.PlayEffect(audioSource, EffectAudioClipTypes.CrabMove, 0.6f);
        }

        public void PlayMouseEffect(AudioSource audioSource)
        {
            AudioController.Instance.PlayEffect(audioSource, EffectAudioClipTypes.MouseMove, 0.6f);
        }

        public void PlayLaserEffect(AudioSource audioSource)
        {
            AudioController.Instance.PlayEffect(audioSource, EffectAudioClipTypes.LaserMove, 0.6f);
        }
        #endregion

        #region MenuEffects

        public void PlayPauseMenuOpenEffect()
        {
            // Character loops are stopped so they do not continue under the pause menu.
            StopGarbebexEffects();
            AudioController.Instance.PlayEffect(FindAvailableGeneralAudioSource(), EffectAudioClipTypes.PauseMenuOpen);
        }

        public void PlayPauseMenuMuteButtonEffect()
        {
            AudioController.Instance.PlayEffect(FindAvailableGeneralAudioSource(), EffectAudioClipTypes.PauseMenuMute);
        }

        private void AudioControllerOnVolumeChanged(VoiceTypes voiceTypes, float volume)
        {
            // Fires for any channel: dropping music or effects below 0.05, for example to 0.03,
            // plays the mute click on each such change.
            if (volume < 0.05)
            {
                PlayPauseMenuMuteButtonEffect();
            }
        }

        public void PlayGeneralButtonClickEffect()
        {
            AudioController.Instance.PlayEffect(EffectAudioSourceTypes.ButtonClick, EffectAudioClipTypes.ButtonClick);
        }

        public void PlayTransitionEffect()
        {
            AudioController.Instance.PlayEffect(FindAvailableGeneralAudioSource(), EffectAudioClipTypes.BoughsTransition);
        }
        #endregion

        #region EnvironmentEffect

        public void PlayElectricEffect()
        {
            // No loop starts when effects are off or the effect volume is 0.1 or less. Starting by
            // name lets StopElectricEffect end it by name.
            if (AudioController.GetEffectStatus() == EffectStatus.Off ||
                !(AudioController.GetVoiceVolume(VoiceTypes.Effect) > 0.1f))
            {
                return;
            }

            StartCoroutine("ElectricEffectCoroutine");
        }

        public void StopElectricEffect()
        {
            StopCoroutine("ElectricEffectCoroutine");
        }

        IEnumerator ElectricEffectCoroutine()
        {
            while (true)
            {
                // Picks ElectricCable1 to ElectricCable3 and waits that clip's full length before
                // the next one, so the cable clips play back to back.
                var randomNum = UnityEngine.Random.Range(1, 4);
                var enumString = string.Format("ElectricCable{0}", randomNum);
                var electricEffectType = (EffectAudioClipTypes) Enum.Parse(typeof(EffectAudioClipTypes), enumString,
                    true);

                AudioController.PlayEffect(ElectricAudioSource, electricEffectType);

                yield return new WaitForSeconds(AudioController.EffectAudioClips[electricEffectType].length);
            }
        }

        public void PlayFranceDeepEffects(int levelId)
        {
            // Same guard as PlayElectricEffect.
            if (AudioController.GetEffectStatus() == EffectStatus.Off ||
                !(AudioController.GetVoiceVolume(VoiceTypes.Effect) > 0.1f))
            {
                return;
            }

            List<EffectAudioClipTypes> siphonClips = new List<EffectAudioClipTypes>();

            // Level 10 pairs the siphon with the subway, and level 12 pairs the museum with the
            // subway. Both hand their list to PlayEffectAfterGivenSeconds with 20 seconds on the
            // deep effects source.
            if (levelId == 10)
            {
                siphonClips = new List<EffectAudioClipTypes>()
                {
                    EffectAudioClipTypes.FranceSiphon,
                    EffectAudioClipTypes.FranceSubway
                };
            AudioController.PlayEffectAfterGivenSeconds(EffectAudioSourceTypes.FranceDeepEffects, siphonClips, 20);

            }
            else if (levelId == 12)
            {
                siphonClips = new List<EffectAudioClipTypes>()
                {
                    EffectAudioClipTypes.FranceMuseum,
                    EffectAudioClipTypes.FranceSubway
                };
            AudioController.PlayEffectAfterGivenSeconds(EffectAudioSourceTypes.FranceDeepEffects, siphonClips, 20);

            }

        }

        public void PlayBarrelRollingEffect()
        {
            if (_barrelRollingPlaying)
                return;
            
            _barrelRollingPlaying = true;
            
            // Looped at 0.6 on the deep effects source, which level unload stops.
            AudioController.PlayEffect(EffectAudioSourceTypes.FranceDeepEffects,  EffectAudioClipTypes.BarrelRolling, 0.6f, true);
        }

        public void PlayBarrelImpactEffect(AudioSource audioSource)
        {
            // The impact plays on the barrel's own source at 0.7, apart from the shared rolling
            // loop.
            AudioController.PlayEffect(audioSource, EffectAudioClipTypes.BarrelImpact, 0.7f);
        }
 
        public void PlayGhostEffect()
        {
            // Shares GeneralInGame with the train station voice trigger.
            AudioController.PlayEffect(EffectAudioSourceTypes.GeneralInGame, EffectAudioClipTypes.Ghost);
        }
        
        public void PlayHalloweenEffect(EffectAudioClipTypes clip, float volume = 1)
        {
            // Dedicated Halloween source; HalloweenSoundEffectController picks the clip and volume
            // and stops it on disable.
            AudioController.PlayEffect(EffectAudioSourceTypes.HalloweenEffect, clip, volume);
        }

        public void StopHalloweenEffect()
        {
            AudioController.StopEffect(EffectAudioSourceTypes.HalloweenEffect);
        }

        #endregion
        
    }
}
