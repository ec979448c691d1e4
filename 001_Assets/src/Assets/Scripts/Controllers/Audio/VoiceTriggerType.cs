using UnityEngine;

namespace Assets.Scripts.Controllers.Audio
{
    /// <summary>
    /// Represents the type of event that should trigger voice over.
    /// </summary>
    public enum VoiceTriggerType : byte
    {
        /// <summary>
        /// None (0) is the default, meaning no voice-over trigger.
        /// </summary>
        None = 0,
        TrainStation = 1, // For Spain,
        TreasureTrigger = 2 // For France, to explain the "how to drag treasure" tutorial.
    }
}
