/*
 * When the parallax window changes, tweens the moon over one second to a per-window offset from
 * its starting local position.
 */
namespace Assets.Scripts.Behaviours.UI
{
    using UnityEngine;

    [System.Serializable]
    public class MoonData : SerializableDictionary<ParallaxWindows, Vector2>
    { }

    public class MoonBehaviour : MonoBehaviour
    {
        public MoonData MoonData;

        private bool _active;
        private Vector2 _defaultPos;

        private void Awake()
        {
            _defaultPos = transform.localPosition;
        }

        /// <summary>
        /// A window with no entry in MoonData sends the moon back to its default position.
        /// Cancelling first stops an unfinished tween from fighting the new one. For example, a
        /// default of (0, 2) and an offset of (1, -1) tween to (1, 1).
        /// </summary>
        public void WindowChange(ParallaxWindows window)
        {
            if (!MoonData.TryGetValue(window, out var pos))
            {
                pos = Vector2.zero;
            }

            LeanTween.cancel(gameObject);
            LeanTween.moveLocal(gameObject, _defaultPos + pos, 1f);
        }
    }
}
