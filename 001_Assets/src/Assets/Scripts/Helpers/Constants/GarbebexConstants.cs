/*
 * Game-wide numbers for episodes, levels and coin targets; all are constants except the
 * per-episode threshold dictionary, which is a mutable static field.
 */
using System.Collections.Generic;
using GarbebexDll.Helpers.Enums;

namespace Assets.Scripts.Helpers.Constants
{
    public class GarbebexConstants
    {
        public const int EpisodeCount = 3;
        /// <summary>
        /// Equals EpisodeCount times LevelCountInEachEpisode: 3 x 4 = 12.
        /// </summary>
        public const int TotalLevelCount = 12;
        public const int LevelCountInEachEpisode = 4;
        public const int LevelTotalCoinAmount = 150;
        /// <summary>
        /// Equals LevelCountInEachEpisode times LevelTotalCoinAmount: 4 x 150 = 600.
        /// </summary>
        public const int TotalCoinAmountInEpisode = 600;
        public const int TotalCoinAmountToPassEpisode = 100;
        /// <summary>
        /// Per-episode pass thresholds; a value of 0 means the third episode needs no coins.
        /// </summary>
        public static Dictionary<EpisodeTypes, int> TotalCoinAmountToPassEpisodeDict = new Dictionary<EpisodeTypes, int>()
        {
            {EpisodeTypes.Episode1, 500},
            {EpisodeTypes.Episode2, 500},
            {EpisodeTypes.Episode3, 0},
        };
    }
}
