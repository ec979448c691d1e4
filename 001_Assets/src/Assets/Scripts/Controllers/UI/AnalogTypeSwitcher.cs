/*
 * Switches a touch joystick between horizontal-only and all-axes input and restyles its base image
 * to match. The sprite, size and stick range come from one of two inspector entries.
 */
using Rewired.ComponentControls;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Controllers.UI
{
    public class AnalogTypeSwitcher : MonoBehaviour
    {
        public Image Base;

        [Header("Images")]
        public AnalogDataEntry Horizontal;
        public AnalogDataEntry AllAxes;

        private TouchJoystick _joystick;

        public TouchJoystick Joystick
        {
            // The joystick is fetched from the same GameObject on first use and then cached.
            get { return _joystick ?? (_joystick = GetComponent<TouchJoystick>()); }
        }

        public void SetAnalogType(TouchJoystick.AxisDirection type)
        {
            Joystick.axesToUse = type;

			// Horizontal picks the Horizontal entry, and every other direction uses AllAxes.
			var dataEntry = type == TouchJoystick.AxisDirection.Horizontal ? Horizontal : AllAxes;

            Base.sprite = dataEntry.BaseSprite;
            var rTransform = (RectTransform) Base.transform;
            rTransform.sizeDelta = dataEntry.Size;

            Joystick.stickRange = dataEntry.Range;
        }

        [System.Serializable]
        public class AnalogDataEntry
        {
            public Sprite BaseSprite;
            public float Range;
            public Vector2 Size;
        }
    }
}
