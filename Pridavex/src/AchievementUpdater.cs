/*
 * A POST request for one achievement. Its body names the award by ID, and ApplyResults clears the
 * achievement's NeedsSubmit flag before the base handling runs.
 */
using Pridavex.CoreSocial.API.Model;

/// <summary>
/// Sends one achievement: POST achievement {"achievement":{"id"}}.
/// </summary>
internal sealed class AchievementUpdater : BodyRequest
{
    private readonly Achievement m_achievement;

    public AchievementUpdater(Game game, User user, Achievement achievement, ILockProvider lockProvider) : base(game, user, lockProvider)
    {
        m_achievement = achievement;
    }

    protected override string ExpectedResourceName { get { return StringResources.PATH_ACHIEVEMENT; } }

    protected override void BuildRequestBody(IRequestWriter writer)
    {
        using (writer.BeginObject())
        {
            using (writer.BeginObject(StringResources.KEY_ACHIEVEMENT))
            {
                writer.SetString(StringResources.KEY_ID, m_achievement.Award.ID);
            }
        }
    }

    protected override void ApplyResults(RequestInfo info)
    {
        // Cleared first, so the flag is already false when base.ApplyResults runs.
        m_achievement.NeedsSubmit = false;
        base.ApplyResults(info);
    }
}
