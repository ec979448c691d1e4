/*
 * Holds six movement and health values that any code can read and write, and is marked
 * serializable.
 */
namespace GarbebexDll.Stat
{
    using System;

    using GarbebexDll.Streamable;

    [Serializable]
    public class Stat : IStreamable
    {
        public float HitPoints { get; set; }
        public float MovementSpeed { get; set; }
        public float DashDistance { get; set; }
        public float DashCooldown { get; set; }
        public float JumpHeight { get; set; }
        /// <summary>
        /// The jump count is the only integer here, since it counts jumps; the other values are
        /// floats.
        /// </summary>
        public int JumpCount { get; set; }
    }
}
