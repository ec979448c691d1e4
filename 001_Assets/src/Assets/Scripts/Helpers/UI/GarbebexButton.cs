/*
 * Button that plays the shared general click sound before passing the click on to the standard
 * Button handling, so the sound starts before any onClick listeners run.
 */
using Assets.Scripts.Controllers.Audio;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.Scripts.Helpers.UI
{
    public class GarbebexButton : Button
    {

        public override void OnPointerClick(PointerEventData eventData)
        {
            GarbebexAudioController.Instance.PlayGeneralButtonClickEffect();
            base.OnPointerClick(eventData);
        }
    }
}
