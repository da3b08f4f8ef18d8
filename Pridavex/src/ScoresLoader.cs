/*
 * Converts a response score array into Score objects with consecutive ranks that start just after
 * the range location. The user's own score is spliced in where its rank falls inside the page or
 * right after it.
 */
using System.Collections;
using System.Collections.Generic;
using Pridavex.CoreSocial.API.Model;

internal sealed partial class ScoresLoader : RangedListOperation
{
    protected override IList LoadItems(RequestInfo aContext)
    {
        List<Score> list = new List<Score>();
        Log.WriteInfo(StringResources.InfoScoresRetrievingScores);
        if ((aContext.GetData() != null) && aContext.GetData().IsArray())
        {
            // rank starts at the range location and is incremented before each use, so a location
            // of 10 numbers the first entry 11.
            ulong rank = (ulong) this.GetRange().Location;
            if (((this.GetMyScore() != null) && (this.GetMyScore().Rank != 0)) && (rank == this.GetMyScore().Rank))
            {
                // With location 10 and own rank 10, rank drops to 9. The first entry then gets
                // rank 10, matches the own rank and triggers the splice below, so the own score
                // comes first.
                rank--;
            }
            foreach (PaymentProviderContext entry in aContext.GetData().GetValue(StringResources.RESPONSE_DATA_KEY_SCORES).GetChildren())
            {
                Score item = new Score(entry.GetValue(StringResources.RESPONSE_DATA_KEY_SCORE), this.GetUser(), ++rank);
                // When an entry takes the own score's rank but is a different score, the own score
                // is added at that rank and the entry is renumbered one higher; an entry that is
                // the own score is added as is.
                if (((this.GetMyScore() != null) && (this.GetMyScore().Rank == rank)) && !item.HasIdenticalID(this.GetMyScore().ID))
                {
                    list.Add(this.GetMyScore());
                    list.Add(new Score(item, this.GetUser(), ++rank));
                    Log.WriteInfo(StringResources.InfoScoresRetrievedScoreWithMyRank + this.GetMyScore().Rank);
                }
                else
                {
                    list.Add(item);
                }
            }
            // Advancing once more gives the position right after the last entry, so the own score
            // is appended when it ranks immediately after the page.
            rank++;
            if ((this.GetMyScore() != null) && (this.GetMyScore().Rank == rank))
            {
                list.Add(this.GetMyScore());
                Log.WriteInfo(StringResources.InfoScoresRetrievedScoreWithMyRank + this.GetMyScore().Rank);
            }
        }
        return list;
    }
}
