// Stand-in for Rewired's on-screen touch controls: a joystick whose finger offset from the press
// point feeds its actions' axes, and a touch region and a touch button that hold their action
// while pressed. The actions are named on each control, as Rewired's input settings map them.
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Rewired.ComponentControls
{
    public class TouchJoystick : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        public enum AxisDirection
        {
            Both = 0,
            Horizontal = 1,
            Vertical = 2
        }

        public AxisDirection axesToUse = AxisDirection.Both;
        public float stickRange = 1f;
        public string horizontalActionName;
        public string verticalActionName;

        private Vector2 _pressPosition;

        public bool hasPointer { get; private set; }

        public void OnPointerDown(PointerEventData eventData)
        {
            hasPointer = true;
            _pressPosition = eventData.pressPosition;
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            hasPointer = false;
            SetAxes(Vector2.zero);
        }

        /// <summary>
        /// The finger is the pointer: its offset from the press point, out of the stick's range.
        /// </summary>
        private void Update()
        {
            if (!hasPointer)
                return;
            var offset = ((Vector2)Input.mousePosition - _pressPosition) / stickRange;
            if (axesToUse == AxisDirection.Horizontal)
                offset.y = 0f;
            else if (axesToUse == AxisDirection.Vertical)
                offset.x = 0f;
            SetAxes(offset.magnitude > 1f ? offset / offset.magnitude : offset);
        }

        private void SetAxes(Vector2 value)
        {
            var player = ReInput.players.GetPlayer(0);
            if (!string.IsNullOrEmpty(horizontalActionName))
                player.SetAxis(horizontalActionName, value.x);
            if (!string.IsNullOrEmpty(verticalActionName))
                player.SetAxis(verticalActionName, value.y);
        }
    }

    public class TouchButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        public string actionName;

        public virtual void OnPointerDown(PointerEventData eventData) { Hold(true); }
        public virtual void OnPointerUp(PointerEventData eventData) { Hold(false); }

        private void Hold(bool held)
        {
            if (!string.IsNullOrEmpty(actionName))
                ReInput.players.GetPlayer(0).SetButton(actionName, held);
        }
    }

    public class TouchRegion : TouchButton
    {
        public event Action<PointerEventData> PointerDownEvent;
        public event Action<PointerEventData> PointerUpEvent;

        public override void OnPointerDown(PointerEventData eventData)
        {
            base.OnPointerDown(eventData);
            PointerDownEvent?.Invoke(eventData);
        }

        public override void OnPointerUp(PointerEventData eventData)
        {
            base.OnPointerUp(eventData);
            PointerUpEvent?.Invoke(eventData);
        }
    }
}
