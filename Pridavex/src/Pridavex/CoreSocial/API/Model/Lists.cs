/*
 * Typed lists of scores, game items, payment methods, profiles, awards and achievements. The score
 * list remembers the mode it was built with, the award list finds an award by ID, and the
 * achievement list keeps an award list alongside its entries.
 */
using System.Collections.Generic;

namespace Pridavex.CoreSocial.API.Model
{
    public sealed class ScoreList : List<Score>
    {
        private readonly uint m_mode;

        public ScoreList(uint mode)
        {
            m_mode = mode;
        }

        public uint GetMode() { return m_mode; }
    }

    public sealed class GameItemList : List<GameItem>
    {
    }

    public sealed class PaymentList : List<PaymentMethod>
    {
    }

    public sealed class ProfileList : List<User>
    {
    }

    public sealed class AwardList : List<Award>
    {
        internal Award Find(string identifier)
        {
            // Returns the first award whose ID matches, or null when none matches.
            return Find(award => award.HasIdenticalID(identifier));
        }
    }

    public sealed class AchievementList : List<Achievement>
    {
        public AchievementList(AwardList awardList)
        {
            AwardList = awardList;
        }

        public IEnumerable<Achievement> Achievements { get { return this; } }
        public AwardList AwardList { get; private set; }
    }
}
