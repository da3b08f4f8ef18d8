/*
 * Handles a failed score request. It copies whatever search list, own score and total count the
 * loader holds, or clears them when no finished job is given.
 */
using Pridavex.CoreSocial.API;
using Pridavex.CoreSocial.API.Model;

internal sealed partial class ScoreSearchController : ControllerBase, IRequestController, IRequestListController, IRequestPageableListController, IScoresController, IScoreSearchListProvider
{
    protected override void OnRequestFailed(ServerRequest aFinishedJob, PridavexError aError)
    {
        base.OnRequestFailed(aFinishedJob, aError);
        if (aFinishedJob != null)
        {
            // The direct cast throws InvalidCastException if the job is not a ScoresLoader.
            ScoresLoader loader = (ScoresLoader) aFinishedJob;
            this.SetSearchList(loader.GetSearchList());
            this.SetMyScore(loader.GetMyScore());
            this.SetTotalCount(loader.GetTotalCount());
            if (!loader.HasRangeRank())
            {
                Log.WriteInfo(StringResources.InfoScoresIgnoringMinMaxRangeRank);
                return;
            }
        }
        else
        {
            this.SetSearchList(null);
            this.SetMyScore(null);
            // With no job, uint.MaxValue is stored as the total count.
            this.SetTotalCount(uint.MaxValue);
        }
    }
}
