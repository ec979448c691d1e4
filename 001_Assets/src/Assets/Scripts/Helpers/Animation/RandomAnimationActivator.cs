/*
 * Plays this object's legacy Animation once, waits a random pause, and repeats for as long as the
 * object is enabled. The loop runs as a child coroutine on CoroutineController, not on this
 * behaviour, so OnDisable has to stop it by its stored handle. Awake disables the Animation
 * component; each cycle enables it only while a clip plays.
 */
using System.Collections;
using Assets.Scripts.Controllers.Common;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Assets.Scripts.Helpers.Animation
{
    [RequireComponent(typeof(global::UnityEngine.Animation))]
    public class RandomAnimationActivator : MonoBehaviour
    {
        public float AnimationDuration, RandomMinWaitValue = 2f, RandomMaxWaitValue = 5f;

        private global::UnityEngine.Animation _animation;
        private Coroutine _playAnimationCoroutine;

        #region Unity Methods

        private void Awake()
        {
            _animation = GetComponent<global::UnityEngine.Animation>();
            _animation.enabled = false;
        }

        void Start()
        {
            // OnEnable runs before Start and has usually started the loop already; the null check
            // keeps Start from starting a second loop.
            if (_playAnimationCoroutine == null)
                PlayAnimation();
        }

        /// <summary>
        /// Starts the loop again after OnDisable stopped it.
        /// </summary>
        private void OnEnable()
        {
            PlayAnimation();
        }

        private void OnDisable()
        {
            if (_playAnimationCoroutine != null)
            {
                CoroutineController.StopChildCoroutine(_playAnimationCoroutine);
                _playAnimationCoroutine = null;
            }
        }
        #endregion
        #region Other Methods
        private void PlayAnimation()
        {
            _playAnimationCoroutine = CoroutineController.StartChildCoroutine(PlayAnimationCoroutine());
        }
        #endregion
        #region Coroutines
        private IEnumerator PlayAnimationCoroutine()
        {
            _animation.enabled = true;

            // Stop before Play restarts the clip from its beginning even if it is still running.
            _animation.Stop();
            _animation.Play();
            yield return new WaitForSeconds(AnimationDuration);
            _animation.enabled = false;

            // With the defaults, the pause is a random float between 2 and 5 seconds.
            yield return new WaitForSeconds(Random.Range(RandomMinWaitValue, RandomMaxWaitValue));

            // Each cycle starts a new coroutine and replaces the stored handle, so OnDisable
            // always stops the latest one.
            PlayAnimation();
        } 
        #endregion
    }
}
