namespace Bouncy.Engine.Data
{
    /// <summary>
    /// One leaderboard row: the rank, the player's login and the formatted score.
    /// </summary>
    public class PridaVexUser
    {
        public PridaVexUser(ulong rank, string username, string score)
        {
            Rank = rank;
            Username = username;
            Score = score;
        }

        public ulong Rank { get; private set; }
        public string Username { get; private set; }
        public string Score { get; private set; }
    }
}
