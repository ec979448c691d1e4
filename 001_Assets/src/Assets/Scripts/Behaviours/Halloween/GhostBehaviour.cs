/*
 * Plays the ghost sound the first time the ghost's renderer becomes visible. It uses a
 * RendererVisibilityDetector found on this object or its children, or adds one to the first child
 * renderer. The _soundPlayed flag keeps every later visibility change silent.
 */
namespace Assets.Scripts.Behaviours.Halloween
{
    using Assets.Scripts.Controllers.Audio;
    using Assets.Scripts.Helpers.Common;
    using UnityEngine;

    public class GhostBehaviour : MonoBehaviour
    {
        private bool _soundPlayed;

        private void Awake()
        {
            var visibilityDetector = GetComponentInChildren<RendererVisibilityDetector>() ?? GetComponentInChildren<Renderer>().gameObject.AddComponent<RendererVisibilityDetector>();
            visibilityDetector.VisibilityChanged += (visible) =>
            {
                if (!_soundPlayed && visible)
                {
                    _soundPlayed = true;

                    GarbebexAudioController.Instance.PlayGhostEffect();
                }
            };
        }
    }
}
