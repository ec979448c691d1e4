/*
 * Matches the BoxCollider2D size to the RectTransform's rect size once, in a callback deferred
 * through CoroutineController.DoAfterFixedUpdate instead of during Start itself; later changes to
 * the rect are not followed.
 */
using Assets.Scripts.Controllers.Common;
using UnityEngine;

namespace Assets.Scripts.Helpers.UI
{
    [RequireComponent(typeof(RectTransform))]
    [RequireComponent(typeof(BoxCollider2D))]
    public class SetUIObjectSizeToFullScreen : MonoBehaviour
    {

        private RectTransform _rectTransform;
        private BoxCollider2D _boxCollider2D;

        private void Awake()
        {
            _rectTransform = GetComponent<RectTransform>();
            _boxCollider2D = GetComponent<BoxCollider2D>();
        }

        private void Start()
        {
            CoroutineController.DoAfterFixedUpdate(() => _boxCollider2D.size = _rectTransform.rect.size);
        }
    }
}
