/*
 * Slides a parallax container sideways with LeanTween and keeps an ordered list of parallax items
 * with cached left, centre and right references. ParallaxWindow tweens the container by one offset
 * step in the given direction. When the tween ends, it snaps to the exact target, runs an optional
 * callback and raises ParallaxWindowCompleted. RearrangeParallaxItems moves the item at one end of
 * the list to the other end and places it one offset beyond the opposite end. ArrangeParallaxItems
 * then refreshes the three cached references from the new order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Models.Window.Parallax;
using UnityEngine;

namespace Assets.Scripts.Controllers.Window.Parallax
{
    public class WindowParallaxController : MonoBehaviour
    {
        public Transform ParallaxContainerTransform;
        public List<GarbebexWindowParallaxItem> GarbebexParallaxItems;

        private GarbebexWindowParallaxItem _leftWindowParallaxItem, _centerWindowParallaxItem, _rightWindowParallaxItem;
        /// <summary>
        /// Horizontal distance of one slide step; used both for the container move and for
        /// repositioning recycled items.
        /// </summary>
        private float _windowMoveOffsetX;

        #region Events

        public event Action ParallaxWindowCompleted;

        #endregion

        #region Unity Methods

        private void Awake()
        {
            ResetVariables();
        }

        private void Start()
        {
            
        }

        #endregion

        #region Other Methods

        private void ResetVariables()
        {
            // Restores the container to unit scale on wake, before any slide runs.
            ParallaxContainerTransform.transform.localScale = Vector2.one;
        }

        public void SetParallaxStatus(bool parallaxStatus)
        {
            ParallaxContainerTransform.gameObject.SetActive(parallaxStatus);
        }

        public void ParallaxWindow(WindowParallaxDirections windowParallaxDirection, float moveTime = 1f, LeanTweenType animationTweenType = LeanTweenType.clamp, Action actionToInvoke = null)
        {
            // The target is the current local x minus the direction's numeric value times the step
            // offset, so the enum's value sets both the sign and the size of the move.
            Vector2 moveTo = Vector2.right * (ParallaxContainerTransform.transform.localPosition.x + -(byte)windowParallaxDirection * _windowMoveOffsetX);

            LeanTween.moveLocalX(ParallaxContainerTransform.gameObject, moveTo.x, moveTime).setEase(animationTweenType).setOnComplete(delegate
            {
                // Sets x to the exact target and keeps y and z, so the container ends where the
                // tween aimed.
                ParallaxContainerTransform.transform.localPosition = new Vector3(moveTo.x, ParallaxContainerTransform.transform.localPosition.y, ParallaxContainerTransform.transform.localPosition.z);

                if (actionToInvoke != null)
                {
                    actionToInvoke();
                }
                // The event fires after the caller's callback, so subscribers see any state that
                // callback has set.
                FireParallaxWindowCompleted();
            });
        }

        private void RearrangeParallaxItems(WindowParallaxDirections windowParallaxDirection)
        {
            switch (windowParallaxDirection)
            {
                case WindowParallaxDirections.Left:
                    // Left: the rightmost item moves to the front of the list and is placed one
                    // step left of the current leftmost item.
                    GarbebexParallaxItems.Remove(_rightWindowParallaxItem);
                    GarbebexParallaxItems.Insert(0, _rightWindowParallaxItem);
                    _rightWindowParallaxItem.transform.localPosition = (Vector2)_leftWindowParallaxItem.transform.localPosition + Vector2.left * _windowMoveOffsetX;
                    break;
                case WindowParallaxDirections.Right:
                    // Right: the leftmost item moves to the end of the list and is placed one step
                    // right of the current rightmost item.
                    GarbebexParallaxItems.Remove(_leftWindowParallaxItem);
                    GarbebexParallaxItems.Add(_leftWindowParallaxItem);
                    _leftWindowParallaxItem.transform.localPosition = (Vector2)_rightWindowParallaxItem.transform.localPosition + Vector2.right * _windowMoveOffsetX;
                    break;
            }

            ArrangeParallaxItems();
        }

        private void ArrangeParallaxItems()
        {
            _leftWindowParallaxItem = GarbebexParallaxItems.First();
            // Integer division picks the centre; 3 items give index 1, and 4 items also give index
            // 1 (the lower middle).
            _centerWindowParallaxItem = GarbebexParallaxItems[(GarbebexParallaxItems.Count -1) / 2];
            _rightWindowParallaxItem = GarbebexParallaxItems.Last();
        }

        private void FireParallaxWindowCompleted()
        {
            if (ParallaxWindowCompleted != null)
            {
                ParallaxWindowCompleted();
            }
        }
        #endregion
    }
}
