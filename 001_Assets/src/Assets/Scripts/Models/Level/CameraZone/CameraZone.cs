using System;
using UnityEngine;

namespace Assets.Scripts.Models.Level.CameraZone
{
    [RequireComponent(typeof(Collider2D))]
    public class CameraZone : MonoBehaviour {

        /// <summary>
        /// Zoom and offset for this zone, stored here.
        /// </summary>
        public float ZoomLevel;
        public Vector2 Offset;

        /// <summary>
        /// Raised on every physics step while any collider stays inside the trigger.
        /// </summary>
        public event Action CameraStay;

        // Use this for initialization
        private void Start () {
            // Set self to CameraZone layer
            gameObject.layer = LayerMask.NameToLayer("CameraZone");

            // Set self to be trigger
            GetComponent<Collider2D>().isTrigger = true;
        }

        /// <summary>
        /// The trigger mode is set in Start, so stay events depend on that having run.
        /// </summary>
        private void OnTriggerStay2D(Collider2D col)
        {
            CameraStay?.Invoke();
        }
    }
}
