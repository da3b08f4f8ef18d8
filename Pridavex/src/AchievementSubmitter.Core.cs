/*
 * Stores the AchievementList last passed to SetAchievementList, replacing any earlier one.
 */
using Pridavex.CoreSocial.API.Model;

internal sealed partial class AchievementSubmitter
{
    private AchievementList m_achievements;

    private void SetAchievementList(AchievementList achievements) { m_achievements = achievements; }
}
