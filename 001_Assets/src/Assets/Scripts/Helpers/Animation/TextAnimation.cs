/*
 * Animates a localized title by redrawing its last three characters one at a time in an endless
 * loop. Awake fixes the string and the animated range once. OnEnable starts the loop on the shared
 * CoroutineController and OnDisable stops it, so at most one loop per component writes to the
 * Text.
 */
using System.Collections;
using Assets.Scripts.Controllers.Common;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Helpers.Animation
{
    [RequireComponent(typeof(Text))]
    public class TextAnimation : MonoBehaviour
    {
        public TextAnimationType AnimationType;
        public float SingleCharAnimTime;

        private int _animationStartCharIndex;
        private int _animationEndCharIndex;
        private string _animatedString;

        private Text _text;

        private Coroutine _animationCoroutine;

        // Use this for initialization
        void Awake()
        {
            _text = GetComponent<Text>();
            // The string is read once here, so a language change after Awake does not reach this
            // text.
            _animatedString = I2.Loc.ScriptLocalization.Game_Loading_Title;
            // For a 10-character string this gives start 6 and end 9: each cycle shows characters
            // 0 to 6, then adds 7, 8 and 9, one per step.
            _animationStartCharIndex = _animatedString.Length - 4;
            _animationEndCharIndex = _animatedString.Length - 1;
        }

        void OnEnable()
        {
            // Stops a loop left from an earlier enable before starting a new one, so two loops
            // never write to the same Text.
            if (_animationCoroutine != null)
            {
                CoroutineController.StopChildCoroutine(_animationCoroutine);
                _animationCoroutine = null;
            }

            _animationCoroutine = CoroutineController.StartChildCoroutine(AnimationCoroutine());
        }

        private void OnDisable()
        {
            if (_animationCoroutine != null)
            {
                CoroutineController.StopChildCoroutine(_animationCoroutine);
                _animationCoroutine = null;
            }
        }

        private IEnumerator AnimationCoroutine()
        {
            var charIndex = _animationStartCharIndex;

            // The loop never ends by itself; OnDisable or the next OnEnable has to stop it.
            while (true)
            {

                if (charIndex == _animationStartCharIndex)
                {
                    // Back at the start index the text is reset to the prefix, dropping the
                    // characters added during the last cycle.
                    _text.text = _animatedString.Substring(0, _animationStartCharIndex + 1);
                }
                else
                {
                    // Appends to whatever the Text shows now, so text set from elsewhere mid-cycle
                    // is kept and extended.
                    _text.text = _text.text + _animatedString.Substring(charIndex, 1);
                }

                // Each step lasts SingleCharAnimTime seconds of scaled time.
                yield return new WaitForSeconds(SingleCharAnimTime);

                charIndex++;

                if (charIndex > _animationEndCharIndex)
                    charIndex = _animationStartCharIndex;
            }
        }
    }
}
