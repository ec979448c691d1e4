using UnityEngine;

namespace Assets.Scripts.Helpers.Animation
{
    /// <summary>
    /// Represents the kind of animation to that should apply to an associated TextMeshProUGUI.
    /// </summary>
    public enum TextAnimationType
    {
        /// <summary>
        /// Fade is 0, so an unset field animates by fading.
        /// </summary>
        Fade,
        Scale
    }
}
