/*
 * Binds optional effect and music sliders to AudioController volumes. Moving a slider writes its
 * value to the matching voice and toggles a muted icon. Show reloads the sliders from the stored
 * volumes and sets each voice's On/Off status.
 */
using Assets.Scripts.Controllers.Audio;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Controllers.Game.Settings
{
	public class SettingsControllerBase : MonoBehaviour
	{
		public Slider SoundSlider;
		public Slider MusicSlider;
		public GameObject SoundMutedGameObject;
		public GameObject MusicMutedGameObject;

		protected virtual void Awake()
		{
			if (SoundSlider)
			{
				// The listener is added before the value is set. If the stored volume differs from
				// the slider's current value, the handler runs once and syncs the muted icon.
				SoundSlider.onValueChanged.AddListener(val => EffectVolumeValueChanged());
				SoundSlider.value = AudioController.Instance.GetVoiceVolume(VoiceTypes.Effect);
			}

			if (MusicSlider)
			{
				MusicSlider.onValueChanged.AddListener(val => MusicVolumeValueChanged());
				MusicSlider.value = AudioController.Instance.GetVoiceVolume(VoiceTypes.Music);
			}
		}

		public virtual void Show()
		{
			if (SoundSlider)
			{
				SoundSlider.value = AudioController.Instance.GetVoiceVolume(VoiceTypes.Effect);
				// Status uses a 0.1 threshold while the muted icon uses 0.001. A volume of 0.05
				// therefore counts as Off yet shows no muted icon.
				AudioController.Instance.EffectStatus = AudioController.Instance.GetVoiceVolume(VoiceTypes.Effect) > 0.1f
					                                        ? EffectStatus.On
					                                        : EffectStatus.Off;
			}
			
			if (MusicSlider)
			{
				MusicSlider.value = AudioController.Instance.GetVoiceVolume(VoiceTypes.Music);
				AudioController.Instance.MusicStatus = AudioController.Instance.GetVoiceVolume(VoiceTypes.Music) > 0.1f
					                                       ? MusicStatus.On
					                                       : MusicStatus.Off;
			}
		}

		public void  EffectVolumeValueChanged()
		{
			// This handler assumes SoundSlider is assigned; unlike Awake and Show, it has no null
			// check.
			AudioController.Instance.SetVoiceVolume(VoiceTypes.Effect, SoundSlider.value);
			if (SoundMutedGameObject)
			{
				SoundMutedGameObject.SetActive(SoundSlider.value < 0.001f);
			}
		}
			
		public void  MusicVolumeValueChanged()
		{
			AudioController.Instance.SetVoiceVolume(VoiceTypes.Music, MusicSlider.value);
			if (MusicMutedGameObject)
			{
				MusicMutedGameObject.SetActive(MusicSlider.value < 0.001f);
			}
		}
	}
}
