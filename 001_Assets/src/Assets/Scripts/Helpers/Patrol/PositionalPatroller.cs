/*
 * Moves the object out from its start position to start plus TargetOffset and back once every
 * Period seconds, driven by absolute game time. The start is stored as a Vector2, so z is set to 0
 * every frame.
 */
using UnityEngine;

namespace Assets.Scripts.Helpers.Patrol
{
    public class PositionalPatroller : MonoBehaviour
    {
        public Vector2 TargetOffset;
        public float Period;

        private Vector2 _initPos;

        private void Start()
        {
            _initPos = transform.position;
        }

        private void Update()
        {
            transform.position = _initPos + TargetOffset * GetT(Time.time);
        }

        private void OnDrawGizmosSelected()
        {
            // Drawn only outside play mode; during play transform.position is the moving point,
            // not the start.
            if (!Application.isPlaying)
            {
                Gizmos.color = Color.yellow;
                Gizmos.DrawLine(transform.position, transform.position + (Vector3)TargetOffset);
            }
        }

        float GetT(float time)
        {
            // Phase in [0, 1): time modulo Period, divided by Period; Period 2 and time 3 give
            // 0.5.
            var unscaledT = (time - Mathf.Floor(time / Period) * Period) / Period;

            // Triangle wave: phase 0 gives 0, 0.5 gives 1, and near 1 it falls back to 0, so time
            // 3 with Period 2 puts the object at the full offset.
            return (1 - (2 * (Mathf.Abs(unscaledT - 0.5f))));
        }
    }
}
