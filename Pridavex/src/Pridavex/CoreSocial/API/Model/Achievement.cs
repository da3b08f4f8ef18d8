namespace Pridavex.CoreSocial.API.Model
{
    public sealed class Award : Entity
    {
        internal Award(PaymentProviderContext node) : base(node)
        {
        }
    }

    /// <summary>
    /// A user's progress on one award of the game.
    /// </summary>
    public sealed class Achievement : Entity
    {
        private Achievement(Award award, Game game, User user) : base(award.ID)
        {
            Award = award;
            Game = game;
            User = user;
        }

        public Award Award { get; private set; }
        public Game Game { get; private set; }
        public User User { get; private set; }

        /// <summary>
        /// Set while local changes have not reached the server.
        /// </summary>
        public bool NeedsSubmit { get; internal set; }

        /// <summary>
        /// Null when the award ID is missing or not in the award list.
        /// </summary>
        internal static Achievement CreateInstance(PaymentProviderContext awardId, AwardList awards, Game game, User user)
        {
            Award award = awardId == null || awards == null ? null : awards.Find(awardId.StringValue());
            return award == null ? null : new Achievement(award, game, user);
        }
    }
}
