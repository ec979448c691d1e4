/*
 * Argument object holding only an active flag; the base SetResetEnvObjArgs ignores resetPos, which
 * the RegisterEnvObjArgs override stores.
 */
using UnityEngine;

namespace Assets.Scripts.Helpers.Common
{
    public class RegisterEnvObjActivenessArgs
    {
        public bool IsActive { get; set; }

        public virtual void SetResetEnvObjArgs(Vector2 resetPos, bool isActive)
        {
            IsActive = isActive;
        }
    }
}
