/*
 * Plays game music and sound effects through AudioSources and AudioClips that are looked up by
 * enum in serialized dictionaries. PlayMusic and the enum-keyed PlayEffect multiply the requested
 * volume by the channel volume stored in ObscuredPrefs. They skip the request when the in-memory
 * channel status is Off, the stored volume is at or below 0.1, or the source is already playing.
 * Fades run as LeanTween value tweens on this GameObject. Repeating clip sequences run as
 * coroutines through CoroutineController, while a queue of PlayWithQueueStruct entries runs as a
 * coroutine on this component. SetVoiceVolume persists a channel volume, pushes it to every
 * source, raises VolumeChanged and restarts music for the current game state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Controllers.Common;
using Assets.Scripts.Controllers.Game;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

namespace Assets.Scripts.Controllers.Audio
{
    /// <summary>
    /// Awake needs EmptyAudioSourcesObject assigned and Garbebex.Instance with its WindowController
    /// available, because both are used without checks there.
    /// </summary>
    public class AudioController : MonoBehaviour
    {
        [HideInInspector]
        public string[] MusicStatusEnumStrings = {"On","Off"};
        [HideInInspector]
        public string[] EffectStatusEnumStrings = {"On","Off"};
        [HideInInspector]
        public string[] VoiceTypeStrings = {"Effect","Music"};
        
        
        /// <summary>
        /// A named subclass of the generic dictionary gives the serializer a concrete type to
        /// store. The other dictionary subclasses below follow the same pattern.
        /// </summary>
        [Serializable]
        public class MusicTypeEnumStringsDefinitonDictionary : SerializableDictionary<string,bool>
        {
            
        } 
        [Serializable]
        public class EffectTypeEnumStringsDefinitonDictionary : SerializableDictionary<string,bool>
        {
            
        }
        
        /// <summary>
        /// SetAudioSources creates a source for each key whose value is true. It records that
        /// source only when the key matches a MusicAudioSourceTypes name exactly.
        /// </summary>
        [SerializeField]
        [Header("Music AudioSource Enum Strings")]
        public MusicTypeEnumStringsDefinitonDictionary MusicTypeEnumStrings = new MusicTypeEnumStringsDefinitonDictionary();
        
        [SerializeField]
        [Header("Effect AudioSource Enum Strings")]
        public EffectTypeEnumStringsDefinitonDictionary EffectTypeEnumStrings = new EffectTypeEnumStringsDefinitonDictionary();
        
        
        /// <summary>
        /// LeanTween ids of the latest fade-in and fade-out. Each new fade overwrites them, so they
        /// only ever point at the most recent tween.
        /// </summary>
        private int _fadeOutTween = 0;
        private int _fadeInTween = 0;
        /// <summary>
        /// Copy of _fadeOutTween taken when the Game window opens, so that returning to a menu can
        /// find and cancel that fade.
        /// </summary>
        private int _mainMenuMusicFadeOutTween;

        /// <summary>
        /// Awake reads every AudioSource on this object into EmptyEffectAudioSources, so it must be
        /// assigned in the Inspector.
        /// </summary>
        public GameObject EmptyAudioSourcesObject;
        
        [Serializable]
        public class MusicAudioSourceDefinitonDictionary : SerializableDictionary<MusicAudioSourceTypes,AudioSource>
        {
            
        }
        [Serializable]
        public class EffectAudioSourceDefinitonDictionary : SerializableDictionary<EffectAudioSourceTypes,AudioSource>
        {
            
        }
        [Serializable]
        public class MusicAudioClipsDefinitonDictionary : SerializableDictionary<MusicAudioClipTypes,AudioClip>
        {
            
        }
        
        [Serializable]
        public class EffectAudioClipsDefinitonDictionary : SerializableDictionary<EffectAudioClipTypes,AudioClip>
        {
            
        }
        [SerializeField]
        [Header("Music AudioSource Dictionary Key=>MusicAudioSourceType Value=>AudioSource")]
        public MusicAudioSourceDefinitonDictionary MusicAudioSources = new MusicAudioSourceDefinitonDictionary();
        
        [SerializeField]
        [Header("Effect AudioSource Dictionary Key=>EffectAudioSourceType Value=>AudioSource")]
        public EffectAudioSourceDefinitonDictionary EffectAudioSources = new EffectAudioSourceDefinitonDictionary();
        
        [SerializeField]
        [Header("Music AudioClip Dictionary Key=>MusicAudioClipType Value=>AudioClip")]
        public MusicAudioClipsDefinitonDictionary MusicAudioClips = new MusicAudioClipsDefinitonDictionary();
        
        [SerializeField]
        [Header("Effect AudioClip Dictionary Key=>EffectAudioClipType Value=>AudioClip")]
        public EffectAudioClipsDefinitonDictionary EffectAudioClips = new EffectAudioClipsDefinitonDictionary();
        
        /// <summary>
        /// Filled in Awake. In the code shown these sources only receive volume updates from
        /// SetEffectAudioSourcesVolumes.
        /// </summary>
        [HideInInspector]
        public List<AudioSource> EmptyEffectAudioSources;
        
        [Header("Music AudioClip Enum Strings")]
        public string[] MusicAudioClipEnumStrings;
        
        [Header("Effect AudioClip Enum Strings")]
        public string[] EffectAudioClipEnumStrings;

        /// <summary>
        /// Cached by the Instance getter on its first lookup.
        /// </summary>
        private static AudioController _instance;

        /// <summary>
        /// In-memory gates checked by the play methods, set through SetVoiceVolume, the property
        /// setters or the Set*Status methods. The EffectStatus and MusicStatus getters read
        /// ObscuredPrefs instead, so the two can disagree.
        /// </summary>
        private EffectStatus _effectStatus;
        private MusicStatus _musicStatus;
        private float _effectVolume;
        private float _musicVolume;

        /// <summary>
        /// Set by PlayMusicWithQueue to the caller's list and read by PlayWithQueueCoroutine while
        /// it runs.
        /// </summary>
        private List<PlayWithQueueStruct> playWithQueueStructList;

        /// <summary>
        /// Holds only the sequence started by PlayMusicAfterGivenSeconds. Sequences returned by
        /// GetPlayMusicAfterGivenSecondsCoroutine are not stored here.
        /// </summary>
        private Coroutine musicCoroutine;
        private Coroutine effectCoroutine;
        /// <summary>
        /// Records which effect source effectCoroutine drives, so StopEffect ends the sequence only
        /// when asked to stop that same source.
        /// </summary>
        private EffectAudioSourceTypes effectTypePlayingCoroutine;
        /// <summary>
        /// Raised first in SetVoiceVolume with the raw value, before that value is clamped to 0 at
        /// or below 0.1.
        /// </summary>
        public static event Action<VoiceTypes, float> VolumeChanged;
        
        /// <summary>
        /// Lazy singleton: it returns the cached instance, else the first AudioController found in
        /// the scene, else one added to a new GameObject.
        /// </summary>
        public static AudioController Instance
        {
            get
            {
                if (_instance != null)
                {
                    return _instance;
                }

                if (FindObjectOfType<AudioController>() != null)
                {
                    _instance = FindObjectOfType<AudioController>();
                }
                else
                {
                    // The new GameObject gets no audio sources or dictionary entries, so the
                    // dictionaries start empty unless something fills them, for example
                    // SetAudioSources.
                    var newAudioController = new GameObject("AudioController");
                    newAudioController.transform.localPosition = Vector3.zero;
                    newAudioController.transform.localRotation = Quaternion.identity;
                    newAudioController.transform.localScale = Vector3.one;
                    _instance = newAudioController.AddComponent<AudioController>();
                }
                return _instance;
            }
        }

        Garbebex _garbebex {
            get { return Garbebex.Instance; }
        }
        

        /// <summary>
        /// Subscribes once per Awake; the handler switches between menu music and level music.
        /// </summary>
        private void Awake()
        {
            EmptyEffectAudioSources = EmptyAudioSourcesObject.GetComponents<AudioSource>().ToList();
            _garbebex.WindowController.WindowOpened += AudioController_WindowOpened;
        }
        #region Music
        /// <summary>
        /// The getter defaults to On when nothing is stored. The setter writes both the persisted
        /// value and the in-memory gate.
        /// </summary>
        public EffectStatus EffectStatus
        {
            get
            {
                return (EffectStatus) ObscuredPrefs.GetInt("EffectStatus", ((int) EffectStatus.On));
            }
            set
            {
                _effectStatus = value;
                ObscuredPrefs.SetInt("EffectStatus", ((int) value));
            }
        }

        /// <summary>
        /// Same pattern as EffectStatus: the getter defaults to On, and the setter updates both
        /// _musicStatus and the stored value.
        /// </summary>
        public MusicStatus MusicStatus
        {
            get
            {
                return (MusicStatus) ObscuredPrefs.GetInt("MusicStatus", ((int) MusicStatus.On));
            }
            set
            {
                _musicStatus = value;
                ObscuredPrefs.SetInt("MusicStatus", ((int) value));
            }
        }
        public void PlayMusic(MusicAudioSourceTypes musicAudioSourceType, MusicAudioClipTypes audioClipType,
            float volume = 1f, bool isLoop = false, ulong delay = 0, bool fade = false,
            float fadeTime = 0.05f)
        {
            float musicVolume = GetVoiceVolume(VoiceTypes.Music);
            
            // The gate reads _musicStatus, not the persisted MusicStatus property.
            if (_musicStatus == MusicStatus.Off || musicVolume <= .1f)
            {
                return;
            }
            
            // A source that is already playing is left untouched: its clip is not switched and the
            // call is dropped.
            if (!MusicAudioSources[musicAudioSourceType].isPlaying)
            {
                // This equals volume times musicVolume; for example, volume 0.5 with a stored
                // music volume of 0.8 gives 0.4. A requested volume of 0 or less still plays at
                // 0.1.
                float sourceVolume = volume / (1f / musicVolume);
                if (sourceVolume <= 0)
                    sourceVolume = .1f;
                // The fade branch ignores delay: FadeInAudio starts the source at once from volume
                // 0.
                if (fade)
                {
                    MusicAudioSources[musicAudioSourceType].clip = MusicAudioClips[audioClipType];
                    MusicAudioSources[musicAudioSourceType].loop = isLoop;
                    FadeInAudio(MusicAudioSources[musicAudioSourceType], sourceVolume, fadeTime);
                }
                else
                {
                    MusicAudioSources[musicAudioSourceType].clip = MusicAudioClips[audioClipType];
                    MusicAudioSources[musicAudioSourceType].volume = sourceVolume;
                    MusicAudioSources[musicAudioSourceType].loop = isLoop;
                    MusicAudioSources[musicAudioSourceType].Play(delay);
                }
            }
        }
        
        /// <summary>
        /// audioSources and audioClips are only validated: they must be non-empty and of equal
        /// length. Playback itself uses only the entries of queueList.
        /// </summary>
        public void PlayMusicWithQueue(List<PlayWithQueueStruct> queueList, List<MusicAudioSourceTypes> audioSources, List<MusicAudioClipTypes> audioClips,
            int repeatTime = 1, int waitTime = 0, float volume = 1f, bool fade = false,
            float fadeTime = 0.05f)
        {
            if (audioSources == null || audioSources.Count < 1)
            {
                Debug.LogError("AudioSource is null or empty!!");
                return;
            }
            
            if (audioClips == null || audioSources.Count != audioClips.Count)
            {
                Debug.LogError("AudioClip is NULL or Source Count and Clip Count is not SAME");
                return;
            }

            // The list is shared, not copied, so changes the caller makes while the coroutine runs
            // are seen by it.
            playWithQueueStructList = queueList;
            
            if (playWithQueueStructList.Count <= 0) return;
            // Started by name on this component. It is not tracked in musicCoroutine, so StopMusic
            // does not end it.
            StartCoroutine("PlayWithQueueCoroutine");
        }


        /// <summary>
        /// Plays the queue entries in order, each once plus its repeat count. Each branch waits for
        /// the clip's full length before stopping it.
        /// </summary>
        private IEnumerator PlayWithQueueCoroutine()
        {
            int audioIndex = 0;
            PlayWithQueueStruct playWithQueueStruct = playWithQueueStructList[audioIndex];
            
            while (audioIndex < playWithQueueStructList.Count)
            {
                // Example: with repeatCount 2, two passes through this branch take the local copy
                // down to 0, then the else branch plays a third time and moves on.
                if (playWithQueueStruct.repeatCount > 0) 
                {
                    playWithQueueStruct.SetAudioSourceFeatures();
                    playWithQueueStruct.Play();
                    // With isLoop set, the source would loop, but it is stopped after one clip
                    // length all the same.
                    yield return new WaitForSeconds(playWithQueueStruct.audioSource.clip.length);
                    playWithQueueStruct.Stop();
                    // The struct is a local copy, so this decrement counts the repeats without
                    // changing the entry stored in playWithQueueStructList.
                    playWithQueueStruct.repeatCount -= 1;
                }
                else
                {
                    playWithQueueStruct.SetAudioSourceFeatures();
                    playWithQueueStruct.Play();
                    yield return new WaitForSeconds(playWithQueueStruct.audioSource.clip.length);
                    playWithQueueStruct.Stop();
                    audioIndex += 1;
                    // The bound check keeps the last step from reading past the end; the while
                    // condition then ends the coroutine.
                    if (audioIndex < playWithQueueStructList.Count)
                        playWithQueueStruct = playWithQueueStructList[audioIndex];
                }
            }
        }

        /// <summary>
        /// Only one tracked music sequence exists at a time, so the previous one is stopped before
        /// the new one starts.
        /// </summary>
        public void PlayMusicAfterGivenSeconds(MusicAudioSourceTypes musicAudioSourceType, List<MusicAudioClipTypes> audioClips,
            float waitSeconds)
        {
            if(musicCoroutine != null)
            {
                CoroutineController.StopChildCoroutine(musicCoroutine);
                musicCoroutine = null;
            }
            
            musicCoroutine = CoroutineController.StartChildCoroutine(
                PlayMusicAfterGivenSecondsCoroutine(musicAudioSourceType, audioClips, waitSeconds));
        }

        /// <summary>
        /// The returned coroutine is not stored in musicCoroutine. The caller must stop it, since
        /// StopMusic and PlayMusicAfterGivenSeconds cannot reach it.
        /// </summary>
        public Coroutine GetPlayMusicAfterGivenSecondsCoroutine(MusicAudioSourceTypes musicAudioSourceType, List<MusicAudioClipTypes> audioClips,
            float waitSeconds)
        {
            return CoroutineController.StartChildCoroutine(PlayMusicAfterGivenSecondsCoroutine(musicAudioSourceType, audioClips, waitSeconds));
        }
        /// <summary>
        /// i never goes negative, so the sequence cycles through the clips until its coroutine is
        /// stopped. An empty list throws on the first index.
        /// </summary>
        private IEnumerator PlayMusicAfterGivenSecondsCoroutine(MusicAudioSourceTypes musicAudioSourceType,
            List<MusicAudioClipTypes> audioClips,
            float waitSeconds)
        {
            int i = 0;
            while (i >= 0)
            {
                PlayMusic(musicAudioSourceType, audioClips[i]);
                // This waits for the requested clip's length, also when PlayMusic returned early
                // because music was off or the channel was busy.
                yield return new WaitForSeconds(MusicAudioClips[audioClips[i]].length);
                // Example: clips of 3 s and 5 s with waitSeconds 2 repeat every 3+2+5+2 = 12 s.
                yield return new WaitForSeconds(waitSeconds);
                i++;
                if (i >= audioClips.Count)
                {
                    i = 0;
                }
            }
        }

        /// <summary>
        /// The callback is used only on the fade path; a plain Stop never invokes it.
        /// </summary>
        public void StopMusic(MusicAudioSourceTypes musicAudioSourceType, bool stopWithFade = false, float fadeTime = 0.05f, Action callback = null)
        {
            if (stopWithFade)
            {
                FadeOutAudio(MusicAudioSources[musicAudioSourceType], fadeTime, 0, true, callback);
            }
            else
            {
                MusicAudioSources[musicAudioSourceType].Stop();
            }

            // The tracked sequence is stopped only when the InGameFrontAmbiance source is the one
            // named, whichever source the sequence is driving.
            if (musicCoroutine != null && musicAudioSourceType == MusicAudioSourceTypes.InGameFrontAmbiance)
            {
                CoroutineController.StopChildCoroutine(musicCoroutine);
                musicCoroutine = null;
            }
            
        }

        public void PauseMusic(MusicAudioSourceTypes musicAudioSourceType, bool pauseWithFade,
            float fadeTime = 0.05f)
        {
            if (pauseWithFade)
            {
                // Pause is passed as the callback and the source is not stopped at the end of the
                // fade, so the playback position is kept.
                FadeOutAudio(MusicAudioSources[musicAudioSourceType], fadeTime, 0, false,
                    MusicAudioSources[musicAudioSourceType].Pause);
            }
            else
            {
                MusicAudioSources[musicAudioSourceType].Pause();
            }
        }

        /// <summary>
        /// Sets the raw volume, not scaled by the stored music volume and not persisted; the next
        /// SetVoiceVolume for music overwrites it.
        /// </summary>
        public void SetMusicVolume(MusicAudioSourceTypes musicAudioSourceType, float volume)
        {
            MusicAudioSources[musicAudioSourceType].volume = volume;
        }

        #endregion
        
        #region Effect
        /// <summary>
        /// Skipped when effects are off, the source is busy, or the stored effect volume is at or
        /// below 0.1. A busy source is never restarted.
        /// </summary>
        public void PlayEffect(EffectAudioSourceTypes effectAudioSourceType, EffectAudioClipTypes effectAudioClipType, float volume = 1f,
            bool isLoop = false, ulong delay = 0, bool fade = false, float fadeTime = 0.05f)
        {
            float effectVolume = GetVoiceVolume(VoiceTypes.Effect);
            
            if (_effectStatus == EffectStatus.Off || EffectAudioSources[effectAudioSourceType].isPlaying || effectVolume <=.1f)
                return;
            
            // Same scaling as PlayMusic: volume 1 with a stored effect volume of 0.6 gives 0.6.
            float sourceVolume = volume / (1f / effectVolume);
            if (sourceVolume <= 0)
                sourceVolume = .1f;
            
            if (fade)
            {
                EffectAudioSources[effectAudioSourceType].clip = EffectAudioClips[effectAudioClipType];
                EffectAudioSources[effectAudioSourceType].volume = 0;
                EffectAudioSources[effectAudioSourceType].loop = isLoop;
                FadeInAudio(EffectAudioSources[effectAudioSourceType], sourceVolume, fadeTime);
            }
            else
            {
                EffectAudioSources[effectAudioSourceType].clip = EffectAudioClips[effectAudioClipType];
                EffectAudioSources[effectAudioSourceType].volume = sourceVolume;
                EffectAudioSources[effectAudioSourceType].loop = isLoop;
                EffectAudioSources[effectAudioSourceType].Play(delay);
            }
        }
        
        /// <summary>
        /// Unlike the enum-keyed overload, this one has no stored-volume gate. With a stored effect
        /// volume of 0 and status On, 1f / 0 is infinity, volume / infinity is 0, and the clamp
        /// below plays the clip at 0.1.
        /// </summary>
        public void PlayEffect(AudioSource effectAudioSource, EffectAudioClipTypes effectAudioClipType, float volume = 1f,
            bool isLoop = false, ulong delay = 0, bool fade = false, float fadeTime = 0.05f)
        {
            if (_effectStatus == EffectStatus.Off)
                return;
            
            if (effectAudioSource.isPlaying)
                return;
            
            float effectVolume = GetVoiceVolume(VoiceTypes.Effect);
            float sourceVolume = volume / (1f / effectVolume);
            if (sourceVolume <= 0)
                sourceVolume = .1f;
            
            if (fade)
            {
                effectAudioSource.clip = EffectAudioClips[effectAudioClipType];
                effectAudioSource.volume = 0;
                effectAudioSource.loop = isLoop;
                FadeInAudio(effectAudioSource, sourceVolume, fadeTime);
            }
            else
            {
                effectAudioSource.clip = EffectAudioClips[effectAudioClipType];
                effectAudioSource.volume = sourceVolume;
                effectAudioSource.loop = isLoop;
                effectAudioSource.Play(delay);
            }
        }
        
        public void PlayEffectAfterGivenSeconds(EffectAudioSourceTypes effectAudioSourceType, List<EffectAudioClipTypes> audioClips,
            float waitSeconds)
        {
            // Only the most recent effect sequence is tracked. The previous one is stopped first so
            // it cannot keep playing out of StopEffect's reach.
            if (effectCoroutine != null)
            {
                CoroutineController.StopChildCoroutine(effectCoroutine);
                effectCoroutine = null;
            }

            // Recorded before the coroutine starts, so StopEffect can match it against the source
            // it is asked to stop.
            effectTypePlayingCoroutine = effectAudioSourceType;
            effectCoroutine = CoroutineController.StartChildCoroutine(
                PlayEffectAfterGivenSecondsCoroutine(effectAudioSourceType, audioClips, waitSeconds));
        }
        
        /// <summary>
        /// Cycles endlessly like the music version, waiting for each requested clip's length plus
        /// waitSeconds, including when PlayEffect skipped the clip.
        /// </summary>
        private IEnumerator PlayEffectAfterGivenSecondsCoroutine(EffectAudioSourceTypes effectAudioSourceType,
            List<EffectAudioClipTypes> effectaudioClips,
            float waitSeconds)
        {
            int i = 0;
            while (i >= 0)
            {
                PlayEffect(effectAudioSourceType, effectaudioClips[i]);
                yield return new WaitForSeconds(EffectAudioClips[effectaudioClips[i]].length);
                yield return new WaitForSeconds(waitSeconds);
                i++;
                if (i >= effectaudioClips.Count)
                {
                    i = 0;
                }
            }
        }

        /// <summary>
        /// As with StopMusic, the callback runs only on the fade path.
        /// </summary>
        public void StopEffect(EffectAudioSourceTypes effectAudioSourceType, bool stopWithFade = false, float fadeTime = 0.05f, Action callback = null)
        {
            AudioSource effectAudioSource = EffectAudioSources[effectAudioSourceType];
            // Unity's bool conversion makes this false for a missing or destroyed AudioSource; in
            // that case only the coroutine check below runs.
            if (effectAudioSource)
            {
                if (stopWithFade)
                {
                    FadeOutAudio(effectAudioSource, fadeTime, 0, true, callback);
                }
                else
                {
                    effectAudioSource.Stop();
                }
            }

            // Both conditions are needed: a sequence running on another effect source keeps
            // playing.
            if (effectTypePlayingCoroutine == effectAudioSourceType && effectCoroutine != null)
            {
                CoroutineController.StopChildCoroutine(effectCoroutine);
                effectCoroutine = null;
            }
        }
        
        public void PauseEffect(EffectAudioSourceTypes effectAudioSourceType, bool pauseWithFade,
            float fadeTime = 0.05f)
        {
            if (pauseWithFade)
            {
                FadeOutAudio(EffectAudioSources[effectAudioSourceType], fadeTime, 0, false,
                    EffectAudioSources[effectAudioSourceType].Pause);
            }
            else
            {
                EffectAudioSources[effectAudioSourceType].Pause();
            }
        }
        /// <summary>
        /// Raw volume, like SetMusicVolume; it is neither scaled nor persisted.
        /// </summary>
        public void SetEffectVolume(EffectAudioSourceTypes effectAudioSourceType, float volume)
        {
            EffectAudioSources[effectAudioSourceType].volume = volume;
        }
        #endregion
        
        #region Audio Methods
        public void FadeInAudio(AudioSource fadeInAudioSource, float volume = 1f, float fadeTime = 0.05f)
        {
            // Music sources are gated on the music status; effect sources were checked by
            // PlayEffect.
            if (_musicStatus == MusicStatus.Off && MusicAudioSources.Values.Contains(fadeInAudioSource))
                return;

            // A stopped source starts silently at volume 0, so the tween below ramps up from 0.
            if (!fadeInAudioSource.isPlaying)
            {
                fadeInAudioSource.volume = 0;
                fadeInAudioSource.Play();
            }

            if (fadeInAudioSource != null)
            {

                // A source already playing at 0.9 or louder gets no tween and keeps its current
                // volume, whatever target is passed.
                if (fadeInAudioSource.volume < 0.9f)
                {
                    
                    fadeInAudioSource.mute = false;
                    // Ramps from the current volume to the target over fadeTime seconds with a
                    // sine ease-in. The id is kept in _fadeInTween.
                    _fadeInTween = LeanTween.value(gameObject, (val) => { fadeInAudioSource.volume = val; }, fadeInAudioSource.volume, volume, fadeTime).setEase(LeanTweenType.easeInSine).id;
                }
            }

        }

        /// <summary>
        /// Fades toward volume, 0 from every caller here. It then either stops the source or leaves
        /// it playing at that volume, and runs callback last.
        /// </summary>
        public void FadeOutAudio(AudioSource fadeoutAudioSource, float fadeTime = 0.05f, float volume = 0, bool stopEndOfFading = false, Action callback = null)
        {
            // A source that is not playing, or is at 0.03 or below, gets no tween: the callback
            // runs at once and the source is not stopped. A fading pause of a near-silent source
            // therefore pauses immediately.
            if (fadeoutAudioSource != null &&  fadeoutAudioSource.isPlaying && fadeoutAudioSource.volume > 0.03f)
            {

                if (!stopEndOfFading)
                {
                    // The source keeps playing at the target volume after the tween; only the
                    // callback runs, for example Pause from PauseMusic.
                    _fadeOutTween = LeanTween.value(gameObject, (val) => { fadeoutAudioSource.volume = val; }, fadeoutAudioSource.volume, volume, fadeTime).setEase(LeanTweenType.easeOutCubic).setOnComplete(() =>
                    {
                        if (callback != null)
                        {
                            callback();
                        }
                    }).id;
                }
                else
                {
                    // Stop comes before the callback, so the callback sees a stopped source. The
                    // id is stored so AudioController_WindowOpened can check or cancel the fade.
                    _fadeOutTween = LeanTween.value(gameObject, (val) => { fadeoutAudioSource.volume = val; }, fadeoutAudioSource.volume, volume, fadeTime).setEase(LeanTweenType.easeOutCubic).setOnComplete(() =>
                        {
                            fadeoutAudioSource.Stop();
                            if (callback != null)
                            {
                                callback();
                            }
                        })
                        .id;
                }
            }
            else
            {
                if (callback != null)
                {
                    callback();
                }
            }
        }

        #endregion

        #region Utility
        public void PlayAudio(VoiceTypes voiceType, AudioClip audioClipToPlay, bool isLoop = false, float delay = 0)
        {
            switch (voiceType)
            {
                case VoiceTypes.Effect:

                    break;
                case VoiceTypes.Music:

                    break;
            }
        }

        public void PauseAudio(VoiceTypes voiceType)
        {
            switch (voiceType)
            {
                case VoiceTypes.Effect:

                    break;
                case VoiceTypes.Music:

                    break;
            }
        }

        public void StopAudio(VoiceTypes voiceType)
        {
            switch (voiceType)
            {
                case VoiceTypes.Effect:

                    break;
                case VoiceTypes.Music:

                    break;
            }
        }

        /// <summary>
        /// Example: a value of 0.05 sets the status Off, stores 0 for that channel and restarts no
        /// music. A value of 0.7 sets it On, stores 0.7 and restarts music for the current state.
        /// </summary>
        public void SetVoiceVolume(VoiceTypes voiceType, float value)
        {
            VolumeChanged?.Invoke(voiceType, value);
            
            switch (voiceType)
            {
                case VoiceTypes.Effect:
                    // 0.1 itself counts as Off, matching the at-or-below-0.1 gates in the play
                    // methods.
                    _effectStatus = value <= .1f ? EffectStatus.Off : EffectStatus.On;
					SetEffectAudioSourcesVolumes(value);
                    break;
                case VoiceTypes.Music:
                    _musicStatus = value <= .1f ? MusicStatus.Off : MusicStatus.On;
                    SetMusicAudioSourcesVolumes(value);
                    break;
            }

            // A GarbebexAudioController must sit on the same GameObject, or the calls below throw.
            var garbebexAudioController = GetComponent<GarbebexAudioController>();
            // These restarts run for effect volume changes too, since they do not check voiceType.
            if (GameController.CurrentGameState != GameStates.GameCycle && value > 0.1f)
            {
                garbebexAudioController.PlayMainMenuMusic();
            }
			// Level music restarts from the current level's id, and only when a GameController
			// exists.
			if (GameController.CurrentGameState == GameStates.GameCycle && value > 0.1f)
			{
				if (_garbebex.GameController != null)
					garbebexAudioController.GameControllerOnLevelLoaded(_garbebex.GameController.CurrentLevelController.LevelId);
			}

        }
        
        /// <summary>
        /// Both channels default to 1 when nothing is stored. Any voice type other than Effect
        /// reads the music volume.
        /// </summary>
        public float GetVoiceVolume(VoiceTypes voiceType)
        {
            return voiceType == VoiceTypes.Effect ? ObscuredPrefs.GetFloat("EffectVolume", 1f) : ObscuredPrefs.GetFloat("MusicVolume", 1f);
        }

        private void SetEffectAudioSourcesVolumes(float effectVolume)
        {
            // Storing 0 for values at or below 0.1 keeps the play gates closed until the volume is
            // raised above 0.1.
            if (effectVolume <= .1f)
                effectVolume = 0;

            ObscuredPrefs.SetFloat("EffectVolume", effectVolume);
            // Overwrites any per-source volume set by earlier play or Set*Volume calls with the
            // bare channel volume.
            foreach (var effectAudioSource in EffectAudioSources)
            {
                effectAudioSource.Value.volume = effectVolume;
            }

            // The sources read in Awake get the same volume as the keyed effect sources.
            foreach (var effectEmptyAudioSource in EmptyEffectAudioSources)
            {
                effectEmptyAudioSource.volume = effectVolume;
            }
        }
        
        private void SetMusicAudioSourcesVolumes(float musicVolume)
        {
            // After this clamp, an input of exactly 0.1 becomes 0, so the back-ambiance stop below
            // also fires for it.
            if (musicVolume <= 0.1f)
                musicVolume = 0;

            ObscuredPrefs.SetFloat("MusicVolume", musicVolume);
            foreach (var musicAudioSource in MusicAudioSources)
            {
                musicAudioSource.Value.volume = musicVolume;
            }

            // While in GameCycle, the main menu channel is always stopped. When the volume is
            // below 0.1, the back ambiance is also stopped.
            if (GameController.CurrentGameState == GameStates.GameCycle && _garbebex.GameController != null && _garbebex.GameController.gameObject.activeInHierarchy)
            {
                StopMusic( MusicAudioSourceTypes.MainMenu,false,.05f);

                if (musicVolume < .1f)
                {
                    GarbebexAudioController.Instance.StopInGameBackAmbianceMusic(false, 1, null);
                }
            }

        }

        /// <summary>
        /// The menus have the main menu music; the game window has the level's.
        /// </summary>
        private void AudioController_WindowOpened(MainWindows window)
        {
            // A GarbebexAudioController must sit on this GameObject, as the calls below use it
            // unchecked.
            var garbebexAudioController = GetComponent<GarbebexAudioController>();
            if (window == MainWindows.Game)
            {
                garbebexAudioController.StopMainMenuMusic();
                // Copies the id of the most recent FadeOutAudio call right after StopMainMenuMusic
                // returns. It identifies the menu music fade only if StopMainMenuMusic started
                // one.
                _mainMenuMusicFadeOutTween = _fadeOutTween;
                return;
            }
            // Back before the menu music has faded out: the fade would stop it again.
            if (LeanTween.isTweening(_mainMenuMusicFadeOutTween))
            {
                // Cancelling leaves the source partly faded, so it is stopped outright before the
                // menu music is requested again.
                LeanTween.cancel(_mainMenuMusicFadeOutTween);
                StopMusic(MusicAudioSourceTypes.MainMenu);
            }
            garbebexAudioController.PlayMainMenuMusic();
        }

        public void AudioController_ButtonPressed()
        {

        }

        /// <summary>
        /// Each call creates new child GameObjects under Instance for every enabled key. A matching
        /// entry is replaced, and the GameObject of the replaced source is kept. Keys that match no
        /// enum name still get a GameObject but are not recorded.
        /// </summary>
        public void SetAudioSources()
        {
            var tempMusicSourceKeys = MusicTypeEnumStrings.Keys.ToArray();
            
            for (int i = 0; i < tempMusicSourceKeys.Length; i++)
            {
                if (MusicTypeEnumStrings[tempMusicSourceKeys[i]])
                {
                    // Named from the key, for example "MainMenuMusicAudioSource" for a key of
                    // "MainMenu".
                    var newMusicObject = new GameObject(tempMusicSourceKeys[i] + "MusicAudioSource");
                    
                    newMusicObject.transform.localPosition = Vector3.zero;
                    newMusicObject.transform.localRotation = Quaternion.identity;
                    newMusicObject.gameObject.transform.SetParent(Instance.gameObject.transform);
                    newMusicObject.transform.localScale = Vector3.one;
                    
                    var newMusicSource = newMusicObject.gameObject.AddComponent<AudioSource>();
                    newMusicSource.playOnAwake = false;
                    newMusicSource.volume = 1f;
                    newMusicSource.loop = false;
                    
                    // Enum.Parse gets its input from Enum.GetNames, so the parse cannot fail.
                    var musicSourceTypeNames = Enum.GetNames(typeof(MusicAudioSourceTypes));
                    for (int j = 0; j < musicSourceTypeNames.Length; j++)
                    {
                        if (tempMusicSourceKeys[i] == musicSourceTypeNames[j])
                        {
                            var tempMusicEnum = (MusicAudioSourceTypes) Enum.Parse(typeof(MusicAudioSourceTypes), musicSourceTypeNames[j]);
                            if (MusicAudioSources.ContainsKey(tempMusicEnum))
                            {
                                MusicAudioSources[tempMusicEnum] = newMusicSource;
                            }
                            else
                            {
                                MusicAudioSources.Add(tempMusicEnum,newMusicSource);
                            }

                            // The null-free copy is taken before Clear, since the dictionary
                            // cannot be changed while it is being enumerated. This drops entries
                            // whose source is null.
                            Dictionary<MusicAudioSourceTypes, AudioSource> tempMusicSourceWithoutNulls =
                                MusicAudioSources.Where(kv => kv.Value != null).ToDictionary(kv => kv.Key, kv => kv.Value);
                            
                            // Entries are re-added from the filtered copy in its own order.
                            MusicAudioSources.Clear();
                            
                            foreach (var tempMusicSource in tempMusicSourceWithoutNulls)
                            {
                                MusicAudioSources.Add(tempMusicSource.Key,tempMusicSource.Value);
                            }
                        }
                    }
                }
            }
            
             // Same steps as the music loop, for effect sources and EffectAudioSourceTypes names.
             var tempEffectSourceKeys = EffectTypeEnumStrings.Keys.ToArray();
            
            for (int i = 0; i < tempEffectSourceKeys.Length; i++)
            {
                if (EffectTypeEnumStrings[tempEffectSourceKeys[i]])
                {
                    var newEffectObject = new GameObject(tempEffectSourceKeys[i] + "EffectAudioSource");
                    
                    newEffectObject.transform.localPosition = Vector3.zero;
                    newEffectObject.transform.localRotation = Quaternion.identity;
                    newEffectObject.gameObject.transform.SetParent(Instance.gameObject.transform);
                    newEffectObject.transform.localScale = Vector3.one;
                    
                    var newEffectSource = newEffectObject.gameObject.AddComponent<AudioSource>();
                    newEffectSource.playOnAwake = false;
                    newEffectSource.volume = 1f;
                    newEffectSource.loop = false;
                    
                    var effectSourceTypeNames = Enum.GetNames(typeof(EffectAudioSourceTypes));
                    for (int j = 0; j < effectSourceTypeNames.Length; j++)
                    {
                        if (tempEffectSourceKeys[i] == effectSourceTypeNames[j])
                        {
                            var tempEffectEnum = (EffectAudioSourceTypes) Enum.Parse(typeof(EffectAudioSourceTypes), effectSourceTypeNames[j]);
                            if (EffectAudioSources.ContainsKey(tempEffectEnum))
                            {
                                EffectAudioSources[tempEffectEnum] = newEffectSource;
                            }
                            else
                            {
                                EffectAudioSources.Add(tempEffectEnum,newEffectSource);
                            }
                            
                            Dictionary<EffectAudioSourceTypes, AudioSource> tempEffectSourceWithoutNulls =
                                EffectAudioSources.Where(kv => kv.Value != null).ToDictionary(kv => kv.Key, kv => kv.Value);
                            
                            EffectAudioSources.Clear();
                            
                            foreach (var tempEffectSource in tempEffectSourceWithoutNulls)
                            {
                                EffectAudioSources.Add(tempEffectSource.Key,tempEffectSource.Value);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the in-memory gate, which can differ from the persisted MusicStatus property.
        /// </summary>
        public MusicStatus GetMusicStatus()
        {
            return _musicStatus;
        }

        /// <summary>
        /// Changes only the in-memory gate; nothing is written to ObscuredPrefs, unlike the
        /// property setters.
        /// </summary>
        public void SetMusicStatus(MusicStatus musicStatus)
        {
            _musicStatus = musicStatus;
        }

        public EffectStatus GetEffectStatus()
        {
            return _effectStatus;
        }

        public void SetEffectStatus(EffectStatus effectStatus)
        {
            _effectStatus = effectStatus;
        }

        #endregion
    }
}
