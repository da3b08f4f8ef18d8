/*
 * Reads a user list in one of two response shapes. One is an object with a user key holding a
 * following array; the other is a top-level array whose entries each hold a user key. Any entry
 * with the current user's ID is replaced by the session's own User instance.
 */
using System.Collections;
using System.Collections.Generic;
using Pridavex.CoreSocial.API.Model;

internal sealed partial class UsersLoader : RangedListOperation
{
    protected override IList LoadItems(RequestInfo aContext)
    {
        List<User> list = new List<User>();
        Log.WriteInfo(StringResources.InfoFollowingRetrievingUsers);
        if (aContext.GetData() != null)
        {
            PaymentProviderContext following;
            User user;
            // The user-key shape is checked first. If its following value is missing or is not an
            // array, the result is empty.
            if (aContext.GetData().ContainsKey(StringResources.KEY_USER))
            {
                // null is passed as the default for a missing following key, which the null check
                // below then handles.
                following = aContext.GetData().GetValue(StringResources.KEY_USER).GetValue(StringResources.RESPONSE_DATA_KEY_FOLLOWING, null);
                if ((following != null) && following.IsArray())
                {
                    foreach (PaymentProviderContext entry in following.GetChildren())
                    {
                        // In this shape each array entry is the user itself, not wrapped under a
                        // user key.
                        user = new User(entry, false);
                        if (this.GetUser().HasIdenticalID(user.ID))
                        {
                            user = this.GetUser();
                        }
                        list.Add(user);
                    }
                }
            }
            else if (aContext.GetData().IsArray())
            {
                // In the array shape, every entry is read through its user key.
                foreach (PaymentProviderContext entry in aContext.GetData().GetChildren())
                {
                    User entryUser = new User(entry.GetValue(StringResources.KEY_USER), false);
                    if (this.GetUser().HasIdenticalID(entryUser.ID))
                    {
                        entryUser = this.GetUser();
                    }
                    list.Add(entryUser);
                }
            }
        }
        return list;
    }
}
