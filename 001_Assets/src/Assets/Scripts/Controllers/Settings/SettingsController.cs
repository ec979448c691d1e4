/*
 * Keeps the effect and music volumes in step with the shared AudioController and stores them in
 * PlayerPrefs. LoadAllSettingsValues must run first: it keeps the Garbebex reference that the
 * main-menu button needs, and it copies the current volumes back through the property setters.
 * VoiceValueChanged sets a volume through its property, which pushes the value to the audio
 * controller, and then writes it under a key made from the voice type's name.
 */
using Assets.Scripts.Controllers.Audio;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Controllers.Settings
{
    public class SettingsController : MonoBehaviour
    {
        private float _soundValue;
        private float _musicValue;

        public Text TextSoundValue;
        public Text TextMusicValue;

        private Garbebex _garbebex;

        public float SoundValue
        {
            get { return _soundValue; }
            set
            {
                // Each assignment is pushed straight to the audio controller, so setting this
                // property also changes what plays.
                _soundValue = value;
                AudioController.Instance.SetVoiceVolume(VoiceTypes.Effect, _soundValue);
            }
        }

        public float MusicValue
        {
            get { return _musicValue; }
            set
            {
                _musicValue = value;
                AudioController.Instance.SetVoiceVolume(VoiceTypes.Music, _musicValue);
            }
        }

        /// <summary>
        /// Only the Effect and Music cases change a volume, and each uses the enum name as its
        /// PlayerPrefs key, for example Effect.
        /// </summary>
        public void VoiceValueChanged(VoiceTypes voiceType, int value)
        {
            switch (voiceType)
            {
                case VoiceTypes.Effect:
                    SoundValue = value;
                    SaveVoiceValue(voiceType, SoundValue);
                    break;
                case VoiceTypes.Music:
                    MusicValue = value;
                    SaveVoiceValue(voiceType, MusicValue);
                    break;
            }

            SaveVoiceValue(voiceType, value);
        }

        private void SaveVoiceValue(VoiceTypes voiceType, float value)
        {
            PlayerPrefs.SetFloat(voiceType.ToString(), value);
        }

        public void LoadAllSettingsValues(Garbebex garbebex)
        {
            _garbebex = garbebex;
            SoundValue = AudioController.Instance.GetVoiceVolume(VoiceTypes.Effect);
            MusicValue = AudioController.Instance.GetVoiceVolume(VoiceTypes.Music);
        }

        public void OnMainMenuButtonClicked()
        {
            GarbebexAudioController.Instance.PlayGeneralButtonClickEffect();
            // This relies on LoadAllSettingsValues having stored _garbebex before the button is
            // clicked.
            _garbebex.WindowController.OpenWindowWithParallax(ParallaxWindows.MainMenu, WindowParallaxDirections.Right);
        }
    }
}
