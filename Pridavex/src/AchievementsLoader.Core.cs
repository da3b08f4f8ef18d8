using Pridavex.CoreSocial.API.Model;

/// <summary>
/// GET achievements: the data's "achievements" entries name awards of the award list by "id".
/// </summary>
internal partial class AchievementsLoader
{
    private readonly AwardList m_awardList;

    public AchievementsLoader(Game game, User user, AwardList awardList, ILockProvider lockProvider) : base(game, user, lockProvider)
    {
        m_awardList = awardList;
    }

    protected override string ExpectedResourceName { get { return StringResources.PATH_ACHIEVEMENTS; } }

    internal AwardList GetAwardList() { return m_awardList; }
}
