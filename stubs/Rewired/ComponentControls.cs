// Stand-in for Rewired's on-screen touch controls: a joystick that knows whether a finger is on
// it, and a touch region that tells when it is pressed and let go.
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

        public bool hasPointer { get; private set; }

        public void OnPointerDown(PointerEventData eventData) { hasPointer = true; }
        public void OnPointerUp(PointerEventData eventData) { hasPointer = false; }
    }

    public class TouchRegion : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        public event Action<PointerEventData> PointerDownEvent;
        public event Action<PointerEventData> PointerUpEvent;

        public void OnPointerDown(PointerEventData eventData) { PointerDownEvent?.Invoke(eventData); }
        public void OnPointerUp(PointerEventData eventData) { PointerUpEvent?.Invoke(eventData); }
    }
}
