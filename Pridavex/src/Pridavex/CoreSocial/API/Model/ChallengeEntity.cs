namespace Pridavex.CoreSocial.API.Model
{
    public sealed class Challenge : EntityWithContext
    {
        /// <summary>
        /// A copy of the challenge taken on by the contestant; null arguments keep the source's values.
        /// </summary>
        internal Challenge(Challenge source, User contestant, Score contestantScore, Money stake, Context context) : base(source.ID, source.Node)
        {
            State = source.State;
            Contender = source.Contender;
            ContenderScore = source.ContenderScore;
            Contestant = contestant ?? source.Contestant;
            ContestantScore = contestantScore ?? source.ContestantScore;
            Stake = stake ?? source.Stake;
            Context = context ?? source.Context;
        }

        public ChallengeState State { get; private set; }
        public User Contender { get; private set; }
        public Score ContenderScore { get; private set; }
        public User Contestant { get; private set; }
        public Score ContestantScore { get; private set; }
        public Money Stake { get; private set; }

        /// <summary>
        /// Valid once the server has given it an ID.
        /// </summary>
        public bool IsValid() { return ID != null; }
    }
}
