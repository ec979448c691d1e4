/*
 * Plays random Halloween sounds from HalloweenLevelAudioData for as long as the object is enabled.
 * Enabling starts two loops: one plays a random effect every 20 seconds through
 * GarbebexAudioController, and the other plays random music on the front ambiance source.
 * Disabling stops both loops and the Halloween effect source.
 */
using System.Collections;
using Assets.Scripts.Models.Halloween;
using UnityEngine;

namespace Assets.Scripts.Controllers.Audio
{
    public class HalloweenSoundEffectController : MonoBehaviour
    {
        private const float EffectInterval = 20f;
        private const float InterMusicDuration = 25f;

        public HalloweenLevelAudioData Data;

        private void OnEnable()
        {
            StartCoroutine(EffectCoroutine());
            StartCoroutine(MusicCoroutine());
        }

        private void OnDisable()
        {
            StopAllCoroutines();
            GarbebexAudioController.Instance.StopHalloweenEffect();
        }

        IEnumerator EffectCoroutine()
        {
            while (gameObject.activeInHierarchy)
            {
                // Waits before the first effect, so nothing plays in the first 20 seconds; an
                // empty list just waits again.
                yield return new WaitForSeconds(EffectInterval);
                if (Data.Effects.Length > 0)
                {
                    var effectData = Data.Effects[Random.Range(0, Data.Effects.Length)];
                    GarbebexAudioController.Instance.PlayHalloweenEffect(effectData.Clip, effectData.Volume);
                }
            }
        }

        IEnumerator MusicCoroutine()
        {
            while (gameObject.activeInHierarchy)
            {
                float nextDelay;
                if (Data.Music.Length > 0)
                {
                    var musicData = Data.Music[Random.Range(0, Data.Music.Length)];
                    AudioController.Instance.PlayMusic(MusicAudioSourceTypes.InGameFrontAmbiance, musicData.Clip,
                                                       musicData.Volume);
                    // Example: a 40-second clip is followed by a 65-second wait, and with no music
                    // the loop checks again every second.
                    nextDelay = AudioController.Instance.MusicAudioClips[musicData.Clip].length + InterMusicDuration;
                }
                else
                {
                    nextDelay = 1;
                }

                yield return new WaitForSeconds(nextDelay);
            }
        }
    }
}
