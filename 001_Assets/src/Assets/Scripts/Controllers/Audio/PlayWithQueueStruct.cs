/*
 * One step of the music queue. SetAudioSourceFeatures must run before Play and Stop, because it
 * fills audioSource from AudioController.Instance and applies the clip, the raw volume and loop.
 * The volume is not scaled by the stored music volume.
 */
using UnityEngine;

namespace Assets.Scripts.Controllers.Audio
{
    public struct PlayWithQueueStruct
    {
        public MusicAudioSourceTypes audioSourceType;
        public MusicAudioClipTypes audioClipType;
        public AudioSource audioSource;
        public int repeatCount;
        public float volume;
        public bool isLoop;

        
        public void SetAudioSourceFeatures()
        {
            audioSource = AudioController.Instance.MusicAudioSources[audioSourceType];
            audioSource.clip = AudioController.Instance.MusicAudioClips[audioClipType];
            audioSource.volume = volume;
            audioSource.loop = isLoop;
        }

        public void Play()
        {
            audioSource.Play();
        }

        public void Stop()
        {
            audioSource.Stop();
        }
    }
}
