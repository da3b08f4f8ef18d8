/*
 * Loads a buddy list as User objects from a response array. It finishes early with a successful
 * null result when the search query is blank. When an entry has the current user's ID, the
 * session's own User object is used in its place.
 */
using System.Collections;
using System.Collections.Generic;
using Pridavex.CoreSocial.API.Model;

internal sealed partial class BuddiesLoader : RangedListOperation
{
    protected override StepOutcome CheckPreconditions()
    {
        StepOutcome outcome = base.CheckPreconditions();
        if (outcome != StepOutcome.Continue)
        {
            return outcome;
        }
        // A query of only whitespace counts as empty; the operation then applies null results and
        // finishes as success instead of continuing.
        if (string.IsNullOrEmpty(this.GetQuery()) || string.IsNullOrEmpty(this.GetQuery().Trim()))
        {
            Log.WriteInfo(StringResources.InfoMyBuddiesqueryIsEmpty);
            this.ApplyResults(null);
            return StepOutcome.FinishWithSuccess;
        }
        return StepOutcome.Continue;
    }

    protected override IList LoadItems(RequestInfo aContext)
    {
        List<User> list = new List<User>();
        Log.WriteInfo(StringResources.InfoMyBuddiesRetrievingBuddies);
        // Data that is missing or is not an array gives an empty list.
        if (((aContext != null) && (aContext.GetData() != null)) && aContext.GetData().IsArray())
        {
            foreach (PaymentProviderContext entry in aContext.GetData().GetChildren())
            {
                if (entry.ContainsKey(StringResources.KEY_USER))
                {
                    User item = new User(entry.GetValue(StringResources.KEY_USER), false);
                    // Swapping in this.GetUser() keeps a single instance for the current user, so
                    // the list entry and the user it is compared against are the same object.
                    if (this.GetUser().HasIdenticalID(item.ID))
                    {
                        item = this.GetUser();
                    }
                    list.Add(item);
                }
            }
        }
        return list;
    }
}
