/*
 * Spins the object one full turn about its local z axis every Period seconds on top of its
 * starting angles, in the opposite direction when Inverted is set. Phase comes from absolute game
 * time: Period 4 at time 5 gives 0.25, or 90 degrees.
 */
using UnityEngine;

namespace Assets.Scripts.Helpers.Patrol
{
    public class RotationalPatroller : MonoBehaviour
    {
        public float Period;
        public bool Inverted;

        private Vector3 _initRot;

        private void Start()
        {
            _initRot = transform.localEulerAngles;
        }

        private void Update()
        {
            transform.localEulerAngles = _initRot + Vector3.forward * (Inverted ? -1 : 1) * GetT(Time.time) * 360;
        }

        float GetT(float time)
        {
            return (time - Mathf.Floor(time / Period) * Period) / Period;
        }
    }
}
