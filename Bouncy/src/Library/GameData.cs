using System;

namespace Bouncy.Library
{
    /// <summary>
    /// The player's saved settings and records.
    /// </summary>
    public class GameData
    {
        public GameData()
        {
            Sound = true;
        }

        public bool Sound { get; set; }
        public bool Rated { get; set; }
        public bool RatePrompt { get; set; }
        public bool IsLegacy { get; set; }
        public int HiScore { get; set; }
        /// <summary>
        /// The best score of the non-classic modes.
        /// </summary>
        public int CamoHiScore { get; set; }
        public int PlayCount { get; set; }
        public DateTime LastDateActive { get; set; }

        /// <summary>
        /// The rate prompt is offered until the player has rated the game.
        /// </summary>
        public bool ShouldRate
        {
            get { return RatePrompt && !Rated; }
        }
    }

    /// <summary>
    /// The save written before GameData, with one best score for all modes.
    /// </summary>
    public class LegacyGameData
    {
        public bool Sound { get; set; }
        public bool Rated { get; set; }
        public bool RatePrompt { get; set; }
        public int HiScore { get; set; }
        public int PlayCount { get; set; }
        public DateTime LastDateActive { get; set; }
    }
}
