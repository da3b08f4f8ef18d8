/*
 * Converts the items array of a server response into GameItem objects for this operation's game.
 */
using System.Collections;
using System.Collections.Generic;
using Pridavex.CoreSocial.API.Model;

internal sealed class GameItemsLoader : RangedListOperation
{
    protected override IList LoadItems(RequestInfo aContext)
    {
        List<GameItem> list = new List<GameItem>();
        Log.WriteInfo(StringResources.InfoMyItemsListRetrievingItems);
        // A missing context, missing data or missing items key produces an empty list.
        if ((aContext != null) && (aContext.GetData() != null) && aContext.GetData().ContainsKey(StringResources.RESPONSE_DATA_KEY_ITEMS))
        {
            foreach (PaymentProviderContext entry in aContext.GetData().GetValue(StringResources.RESPONSE_DATA_KEY_ITEMS).GetChildren())
            {
                // Entries without an item key, or whose CreateInstance returns null, are skipped.
                if (entry.ContainsKey(StringResources.KEY_ITEM))
                {
                    GameItem item = GameItem.CreateInstance(this.GetGame(), entry.GetValue(StringResources.KEY_ITEM));
                    if (item != null)
                    {
                        list.Add(item);
                    }
                }
            }
        }
        return list;
    }
}
