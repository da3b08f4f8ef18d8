/*
 * Builds a composite list operation that queues one updater job for each achievement flagged as
 * needing submission, then queues a loader that fetches the achievement list again. The loader's
 * status handler copies the loader's items into this operation when the load succeeds. Jobs are
 * added in that order, so the loader sits behind all submissions in the job list.
 */
using System;
using Pridavex.CoreSocial.API.Model;

internal sealed partial class AchievementSubmitter : RangedListOperation
{
    public AchievementSubmitter(Game pGame, User pUser, AchievementList pAchievements, ILockProvider pLockProvider) : base(pGame, pUser, pLockProvider)
    {
        // A null list throws before any list, range or job is set.
        if (pAchievements == null)
        {
            throw new ArgumentNullException(StringResources.EXCEPTION_PARAM_ACHIEVEMENTS);
        }
        this.SetAchievementList(pAchievements);
        this.SetRange(Range.Zero);
        foreach (Achievement achievement in pAchievements.Achievements)
        {
            // Achievements that are not flagged are skipped; if none are flagged, only the loader
            // job is queued.
            if (achievement.NeedsSubmit)
            {
                AchievementUpdater job = new AchievementUpdater(pGame, pUser, achievement, pLockProvider);
                this.AddJob(job);
                Log.WriteInfo(StringResources.InfoMyAchievementsListControllerSubmitting + achievement.Award.ID + StringResources.MESSAGE_END);
            }
        }
        AchievementsLoader loader = new AchievementsLoader(pGame, pUser, pAchievements.AwardList, pLockProvider);
        // The handler is attached before the loader is added as a job, so it is in place whenever
        // the loader reports its status.
        loader.AddStatusHandler(new EventHandler<StatusEventArgs>(this.OnAchievementsLoaded));
        this.AddJob(loader);
    }

    private void OnAchievementsLoaded(object aSender, StatusEventArgs aEventArgs)
    {
        // On failure, or when the loader is missing or has null items, this operation's items are
        // left as they were.
        if (aEventArgs.IsSuccess())
        {
            AchievementsLoader aLoader = aEventArgs.GetOperation() as AchievementsLoader;
            if ((aLoader != null) && (aLoader.GetItems() != null))
            {
                Log.WriteInfo(StringResources.InfoMyAchievementsListControllerReceived);
                this.SetItems(aLoader.GetItems());
            }
        }
    }
}
