/*
 * Holds a character's ID, type, name, base stats and coin cost, and is marked serializable.
 */
namespace GarbebexDll.Character
{
    using System;

    using GarbebexDll.Helpers.Enums;
    using GarbebexDll.Streamable;

    [Serializable]
    public class Character : IStreamable
    {
        /// <summary>
        /// The private getters let outside code set ID, name, base stats and cost, but only this
        /// class can read them.
        /// </summary>
        public int CharacterID { private get; set; }
        public CharacterTypes CharacterType { get; set; }
        public string CharacterName { private get; set; }
        public GarbebexDll.Stat.Stat BaseCharacterStats { private get; set; }
        public GarbebexDll.Cost.Cost Cost { private get; set; }
    }
}
