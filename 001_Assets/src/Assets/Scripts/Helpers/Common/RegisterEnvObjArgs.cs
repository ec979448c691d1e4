/*
 * Adds a reset position; the override stores both values, so callers working through the base type
 * still record the position.
 */
using UnityEngine;

namespace Assets.Scripts.Helpers.Common
{
    public class RegisterEnvObjArgs : RegisterEnvObjActivenessArgs
    {
        public Vector2 ResetPos { get; set; }

        public override void SetResetEnvObjArgs(Vector2 resetPos, bool isActive)
        {
            ResetPos = resetPos;
            IsActive = isActive;
        }
    }
}
