/*
 * Pairs a character with its final stats, level and purchase flag; outside code can set Level and
 * IsBought but not read them.
 */
namespace GarbebexDll.Hero
{
    using System;

    using GarbebexDll.Streamable;

    [Serializable]
    public class Hero : IStreamable
    {
        public GarbebexDll.Character.Character Character { get; set; }
        public GarbebexDll.Stat.Stat FinalCharacterStats { get; set; }

        public int Level { private get; set; }
        public bool IsBought { private get; set; }
    }
}
