/*
 * Holds one snapshot of a game round as plain settable properties: the player bit, shurikens, left
 * and right spikes, score and counts, and the mode and status. No logic here fills or checks them.
 */
using System.Collections.Generic;
using Bouncy.Engine.Data;
using Bouncy.Library;

namespace Bouncy.Game
{
    public class LeaderboardEntry
    {
        public PlayerBitData BitMe { get; set; }
        public List<ShurikenData> Shurikens { get; set; }
        /// <summary>
        /// Spikes to show on the left
        /// </summary>
        public List<SpikeData> LSpikes { get; set; }
        /// <summary>
        /// Spikes to show on the right
        /// </summary>
        public List<SpikeData> RSpikes { get; set; }

        public int Score { get; set; }
        public bool ScoreSaved { get; set; }
        public int SpikeCount { get; set; }
        public int ShurikenCount { get; set; }

        public bool DrawHero { get; set; }
        public GameMode PlayMode { get; set; }
        public GameStatus PlayStatus { get; set; }
        /// <summary>
        /// A second status slot kept beside PlayStatus; nothing in this class relates the two.
        /// </summary>
        public GameStatus PreviousPlayStatus { get; set; }
    }
}
