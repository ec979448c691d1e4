/*
 * Animates a UI slider showing a value between zero and a maximum. ShowBar fills the bar.
 * IncreaseValue, DecreaseValue and SetValue clamp a target, then either start an easing coroutine
 * through CoroutineController or, if one is running, only move its target. HideBar stops that
 * coroutine and deactivates the object.
 */
using Assets.Scripts.Controllers.Common;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Behaviours.Characters
{
    public class BaseBarBehaviour : MonoBehaviour
    {
        #region Public Variables
        public Slider BaseSlider;
        #endregion

        #region Private Variables
        private float _currentValue;
        /// <summary>
        /// Setting this also writes current divided by max to the slider, so the slider holds a
        /// fraction; 30 of 120 shows 0.25.
        /// </summary>
        private float CurrentValue
        {
            get
            {
                return _currentValue;
            }

            set
            {
                _currentValue = value;
                BaseSlider.value = _currentValue / _maxValue;
            }
        }
        private float _maxValue;
        private float _targetValue;
        private bool _coroutineInProgress;
        private Coroutine _baseBarCoroutine;
        #endregion

        #region Private Readonly Variables
        /// <summary>
        /// Share of the remaining gap closed on each fixed step by the lerp in DoSliderOperations.
        /// </summary>
        private readonly float _effectValue = 0.15f;
        #endregion


        private void OnEnable()
        {
        }
        private void OnDisable()
        {
        }

        /// <summary>
        /// Sets the backing field directly, so the bar jumps to full without animating, and clears
        /// the flag so the next change starts a fresh loop.
        /// </summary>
        public void ShowBar(float maxValue)
        {
            _maxValue = maxValue;
            _currentValue = maxValue;
            _coroutineInProgress = false;
            BaseSlider.value = 1;

            gameObject.SetActive(true);
        }
        public void HideBar()
        {
            if (_baseBarCoroutine != null)
            {
                CoroutineController.StopChildCoroutine(_baseBarCoroutine);
            }
            BaseSlider.value = 0;
            gameObject.SetActive(false);
        }

        public void IncreaseValue(float value)
        {
            // Changes are ignored while the bar is hidden, so no coroutine starts for an inactive
            // bar.
            if (!gameObject.activeInHierarchy)
            {
                return;
            }

            var result = _currentValue + value;
            if (result > _maxValue)
            {
                result = _maxValue;
            }
            // Only one loop runs at a time; a later change just retargets it.
            if (_coroutineInProgress)
                _targetValue = result;
            else
                _baseBarCoroutine = CoroutineController.StartChildCoroutine(DoSliderOperations(result));
        }

        public void DecreaseValue(float value)
        {
            if (!gameObject.activeInHierarchy)
            {
                return;
            }

            var result = _currentValue - value;
            if (result < 0)
            {
                result = 0;
            }
            if (_coroutineInProgress)
                _targetValue = result;
            else
                _baseBarCoroutine = CoroutineController.StartChildCoroutine(DoSliderOperations(result));
        }

        public void SetValue(float value)
        {
            if (!gameObject.activeInHierarchy)
            {
                return;
            }
            var result = Mathf.Clamp(value, 0, _maxValue);
            if (_coroutineInProgress)
                _targetValue = result;
            else
                _baseBarCoroutine = CoroutineController.StartChildCoroutine(DoSliderOperations(result));
        }

        /// <summary>
        /// Runs one loop toward the target; while it runs, the callers only update the target, so
        /// the stored handle stays the running loop's.
        /// </summary>
        private IEnumerator DoSliderOperations(float newValue)
        {
            _targetValue = newValue;
            if (_coroutineInProgress)
            {
                yield break;
            }

            _coroutineInProgress = true;
            // The square root exceeds 0.5 only while the gap is above 0.25. From 100 toward 60,
            // one step gives 100 + (60 - 100) * 0.15 = 94, then 88.9.
            while (Mathf.Sqrt(Mathf.Abs(_currentValue - _targetValue)) > 0.5f)
            {
                CurrentValue = Mathf.Lerp(_currentValue, _targetValue, _effectValue);
                yield return new WaitForFixedUpdate();
            }

            // Snaps the last gap of 0.25 or less so the bar ends exactly on target.
            CurrentValue = _targetValue;
            _coroutineInProgress = false;
        }
    }
}
