/*
 * Shows a graphic under the finger while a Rewired TouchRegion is pressed and fades it out on
 * release. On press it cancels any running fade, moves the graphic to the press point converted
 * from screen pixels to canvas units, and sets its alpha to AppearOpacity. On release it fades the
 * alpha to 0 over FadeDuration.
 */
using Rewired.ComponentControls;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.Scripts.Helpers.UI
{
    [RequireComponent(typeof(Graphic))]
    public class TouchRegionImageDisplayer : MonoBehaviour {

        public TouchRegion TouchRegion;
        public float AppearOpacity = 1;
        public float FadeDuration = .5f;

        private Graphic _graphic;
        private Vector2 _canvasDimension;

        private RectTransform RectTransform { get { return (RectTransform)transform; } }

        void Start () {
            _graphic = GetComponent<Graphic>();
            // The canvas size is read once, so a later canvas resize does not reach the
            // conversion.
            _canvasDimension = ((RectTransform)GetComponentInParent<Canvas>().transform).sizeDelta;

            TouchRegion.PointerDownEvent += pointerData => {

                // Presses are ignored while timeScale is below 0.001.
                if (Time.timeScale < .001)
                    return;
                // Cancels a fade still running from the last release so it cannot keep lowering
                // the alpha set below.
                LeanTween.cancel(RectTransform);

                var tPos = pointerData.pressPosition;
                // Scales pixels to canvas units: a 1920x1080 canvas on a 960x540 screen turns a
                // press at (480, 270) into (960, 540); as an anchored position this lands on the
                // press point only when the anchors sit at the canvas's lower-left corner.
                tPos.x *= _canvasDimension.x / Screen.width;
                tPos.y *= _canvasDimension.y / Screen.height;
                RectTransform.anchoredPosition = tPos;

                var color = _graphic.color;
                color.a = AppearOpacity;
                _graphic.color = color;

            };
            TouchRegion.PointerUpEvent += Exit;
        }

        private void Exit(PointerEventData pointerData)
        {

            LeanTween.cancel(RectTransform);

            LeanTween.alpha(RectTransform, 0, FadeDuration);
        }
    }
}
