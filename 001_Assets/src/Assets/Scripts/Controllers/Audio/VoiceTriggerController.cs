/*
 * Broadcasts this trigger's VoiceTriggerType through a static event when the player character
 * enters it during the game cycle; GarbebexAudioController listens for it.
 */
using System;
using Assets.Scripts.Controllers.Game;
using Assets.Scripts.Models.Game.Collidable;
using UnityEngine;

namespace Assets.Scripts.Controllers.Audio
{
    public class VoiceTriggerController : MonoBehaviour
    {
        public VoiceTriggerType VoiceTriggerType;

        public static Action<VoiceTriggerType> VoiceTriggerEvent;

        public void OnTriggerEnter2D(Collider2D otherCollider2D)
        {
            // Ignored outside GameCycle and for colliders without ICollidable. Super-speed objects
            // are matched but fire nothing.
            if (GameController.CurrentGameState != GameStates.GameCycle)
                return;
            
            ICollidable collidable = otherCollider2D.transform.GetComponent<ICollidable>();

            if (collidable == null)
                return;

            var objectType = collidable.ObjectType;
            switch (objectType)
            {
                case ObjectTypes.SuperSpeedObject:
                    break;
                case ObjectTypes.Character:
                    FireVoiceTriggeredEvent(VoiceTriggerType);
                    break;
            }
        }

        public void FireVoiceTriggeredEvent(VoiceTriggerType voiceTriggerType)
        {
            // The null-conditional invoke does nothing when there are no subscribers.
            VoiceTriggerEvent?.Invoke(voiceTriggerType);
        }
    }
}
