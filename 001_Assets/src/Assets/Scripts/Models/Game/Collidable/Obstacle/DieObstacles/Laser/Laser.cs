using UnityEngine;

namespace Assets.Scripts.Models.Game.Collidable.Obstacle.DieObstacles.Laser
{
    /// <summary>
    /// Class that defines laser behaviours.
    /// </summary>
    public abstract class Laser : MonoBehaviour
    {
        /// <summary>
        /// Layer mask used by the laser raycast.
        /// </summary>
        protected abstract int LayerMask { get; }

        /// <summary>
        /// Transform element of laser body.
        /// </summary>
        public Transform Body;

        /// <summary>
        /// Sprite renderer element of laser body.
        /// </summary>
        public SpriteRenderer BodySprite;

        /// <summary>
        /// Transform element of laser tip
        /// </summary>
        public Transform Tip;

        /// <summary>
        /// Maximum distance to define of laser beam.
        /// </summary>
        public float MaxDistance = 100f;

        /// <summary>
        /// Last collidable the beam touched. Compared by reference so a new hit fires enter and
        /// exit exactly once each.
        /// </summary>
        private ICollidable _prevHit;
        private ICollidable CurrentlyHit
        {
            set
            {
                // Order per frame is enter for the new hit, stay for the current value, then exit
                // for the old one. Stay is called even when the value is null, so overrides must
                // handle a null collidable.
                var isHitChanged = !ReferenceEquals(_prevHit, value);

                if (isHitChanged && value != null) ObjectHitEnter(value);

                ObjectHitStay(value);

                if (isHitChanged && _prevHit != null) ObjectHitExit(_prevHit);

                _prevHit = value;
            }
        }

        /// <summary>
        /// Handles the laser when hit to object one time.
        /// If object keeps inside laser beam, then <see cref="ObjectHitStay(ICollidable)"/> handles it.
        /// </summary>
        /// <param name="collidable">Collidabe.</param>
        protected virtual void ObjectHitEnter(ICollidable collidable) { }

        /// <summary>
        /// Handles the laser when object keeps inside of laser beam.
        /// </summary>
        /// <param name="collidable">Collidable.</param>
        protected virtual void ObjectHitStay(ICollidable collidable) { }

        /// <summary>
        /// Handles the laser when object exit from laser beam one time.
        /// </summary>
        /// <param name="collidable">Collidable.</param>
        protected virtual void ObjectHitExit(ICollidable collidable) { }

        #region -> MonoBehaviours
        private void Update()
        {
            #region Spawn Laser Line
            var distance = MaxDistance;
            // Casts from the laser origin along its local up axis. Only colliders in LayerMask can
            // stop the beam.
            var hit = Physics2D.Raycast(transform.position, transform.up, distance, LayerMask);

            if (hit.collider)
            {
                // The beam is shortened to the first hit. With no hit it keeps MaxDistance.
                distance = hit.distance;

                // A collider without an ICollidable component yields null. It still stops the
                // beam, but it counts as no hit, which triggers exit for the previous target.
                CurrentlyHit = hit.collider.GetComponent<ICollidable>();
            }
            else CurrentlyHit = null;

            var pos = transform.position + transform.up * distance;
            var bodyScale = Body.transform.localScale;

            // Converts world distance into a scale for the sprite. Example: 100 pixels per unit
            // and a 50 pixel tall texture rect give a scale of 2 per unit, so a distance of 3
            // gives y = 6.
            bodyScale.y = BodySprite.sprite.pixelsPerUnit / BodySprite.sprite.textureRect.height * distance;

            Body.transform.localScale = bodyScale;

            // Tip is optional. When it is set, it sits at the end of the beam.
            if (Tip != null) Tip.position = pos;
            #endregion
        }
        #endregion
    }
}
