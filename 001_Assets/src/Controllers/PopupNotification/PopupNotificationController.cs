/*
 * Shows a short "Unlocked" message each time one of the current character's abilities turns on. It
 * listens to the static GameController.LevelChanged from Awake until OnDestroy. For each new level
 * it waits for OnLevelPrepared and then hooks the change event of every ability state. Show pops
 * the text in, holds it, fades it out and turns the object off.
 */
using Assets.Scripts;
using Assets.Scripts.Behaviours.Characters.GarbebexCharacter;
using Assets.Scripts.Controllers.Game;
using Assets.Scripts.Controllers.Level;
using Assets.Scripts.Models.Spine;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Controllers.PopupNotification
{
    public class PopupNotificationController : MonoBehaviour
    {
        [SerializeField]
        private Text _text;

        private CanvasGroup _canvasGroup;
        private const string AbilityUnlockText = "{0} Unlocked!";

        #region Private methods
        private LTSeq _anim;
        private void Awake()
        {
            _canvasGroup = GetComponent<CanvasGroup>();
            if (!_canvasGroup)
            {
                _canvasGroup = gameObject.AddComponent<CanvasGroup>();
            }

            GameController.LevelChanged += LevelChanged;

            // The object starts hidden, but the LevelChanged subscription above stays in place
            // because it is on a static event.
            gameObject.SetActive(false);
        }

        private void OnDestroy()
        {
            GameController.LevelChanged -= LevelChanged;
        }

        private void Show(string text)
        {
            gameObject.SetActive(true);

            // A newer message cancels the running sequence and restarts from scale zero and full
            // alpha.
            if (_anim != null)
            {
                LeanTween.cancel(_anim.id);
            }

            _text.text = text;
            transform.localScale = Vector3.zero;
            _canvasGroup.alpha = 1f;

            _anim = LeanTween.sequence();
            // The timeline is a 0.5 s bounce in, a 3 s hold and a 1 s fade, so one message lasts
            // about 4.5 s before the object turns off.
            _anim.append(LeanTween.scale(gameObject, Vector3.one, .5f).setEase(LeanTweenType.easeOutBounce));
            _anim.append(3f);
            _anim.append(LeanTween.alphaCanvas(_canvasGroup, 0f, 1f));
            _anim.append(() =>
            {
                _anim = null;
                gameObject.SetActive(false);
            });
        }

        private void LevelChanged(LevelController level)
        {
            if (!level)
            {
                return;
            }

            level.OnLevelPrepared.AddListener(() =>
            {
                Dictionary<CharacterAbilityTypes, CharacterAbilityState> abilityStates = Garbebex.Instance.GameController.CurrentCharacterBehaviour.AbilityStates;
                foreach (KeyValuePair<CharacterAbilityTypes, CharacterAbilityState> abilityState in abilityStates)
                {
                    // The key is copied to a local so each handler keeps its own type. For
                    // example, a type named X shows "X Unlocked!".
                    CharacterAbilityTypes characterAbilityType = abilityState.Key;
                    abilityState.Value.StateChangedEvent += (item, state) =>
                    {
                        if (state)
                        {
                            Show(string.Format(AbilityUnlockText, characterAbilityType.ToString()));
                        }
                    };
                }
            });
        }
        #endregion Private methods
    }
}
