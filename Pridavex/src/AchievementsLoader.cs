/*
 * Turns the achievements array in a server response into Achievement objects, resolving each entry
 * by its ID against this operation's award list, game and user.
 */
using System.Collections;
using System.Collections.Generic;
using Pridavex.CoreSocial.API.Model;

internal partial class AchievementsLoader : RangedListOperation
{
    protected override IList LoadItems(RequestInfo aContext)
    {
        List<Achievement> list = new List<Achievement>();
        // A null context, null data or a missing achievements key yields an empty list rather than
        // an error.
        if ((aContext != null) && (aContext.GetData() != null) && aContext.GetData().ContainsKey(StringResources.RESPONSE_DATA_KEY_ACHIEVEMENTS))
        {
            foreach (PaymentProviderContext entry in aContext.GetData().GetValue(StringResources.RESPONSE_DATA_KEY_ACHIEVEMENTS).GetChildren())
            {
                Achievement item = Achievement.CreateInstance(entry.GetValue(StringResources.RESPONSE_DATA_KEY_ID), this.GetAwardList(), this.GetGame(), this.GetUser());
                // Entries for which CreateInstance returns null are dropped, so the logged count
                // can be smaller than the response array.
                if (item != null)
                {
                    list.Add(item);
                }
            }
        }
        Log.WriteInfo(StringResources.InfoMyAchievementsRetrieved + list.Count + StringResources.InfoMyAchievementsRetrievedEnd);
        return list;
    }
}
