namespace Pridavex.CoreSocial.API.Model
{
    public sealed class Score : EntityWithContext
    {
        /// <summary>
        /// The owner comes from the node's "user"; when it is the session's user, that instance is used.
        /// </summary>
        internal Score(PaymentProviderContext node, User sessionUser, ulong rank) : base(node)
        {
            Rank = rank;
            if (node != null)
            {
                Result = node.GetValue(StringResources.KEY_RESULT, 0).GetDouble();
                MinorResult = node.GetValue(StringResources.KEY_MINOR_RESULT, 0).GetDouble();
                Mode = (uint) node.GetValue(StringResources.KEY_MODE, 0).GetInt32();
                PaymentProviderContext owner = node.GetValue(StringResources.KEY_USER);
                User = owner == null ? null : new User(owner, false);
                if (User != null && sessionUser != null && sessionUser.HasIdenticalID(User.ID))
                {
                    User = sessionUser;
                }
            }
        }

        /// <summary>
        /// A copy of the score at another rank.
        /// </summary>
        internal Score(Score score, User sessionUser, ulong rank) : base(score.ID, score.Node)
        {
            Rank = rank;
            Result = score.Result;
            MinorResult = score.MinorResult;
            Mode = score.Mode;
            User = score.User != null && sessionUser != null && sessionUser.HasIdenticalID(score.User.ID) ? sessionUser : score.User;
        }

        /// <summary>
        /// 1 for the best score; 0 (Constants.InvalidRank) when unranked.
        /// </summary>
        public ulong Rank { get; private set; }
        public double Result { get; private set; }
        public double MinorResult { get; private set; }
        public uint Mode { get; private set; }
        public User User { get; private set; }
    }
}
