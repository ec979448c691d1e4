/*
 * Data asset that pairs effect and music clip types with a volume for a Halloween level; each
 * entry's volume defaults to 1.
 */
using UnityEngine;

namespace Assets.Scripts.Models.Halloween
{
    public class HalloweenLevelAudioData : ScriptableObject
    {
        public HalloweenEffectData[] Effects;
        public HalloweenMusicData[] Music;
    }

    [System.Serializable]
    public class HalloweenEffectData
    {
        public EffectAudioClipTypes Clip;
        public float Volume = 1f;
    }

    [System.Serializable]
    public class HalloweenMusicData
    {
        public MusicAudioClipTypes Clip;
        public float Volume = 1f;
    }
}
