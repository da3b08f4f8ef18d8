/*
 * Confirms that a purchase response refers to the expected game item. It succeeds only when the
 * data holds a purchase with an item whose ID matches this game item. Any other shape ends as
 * failure with an invalid product type error.
 */
using Pridavex.CoreSocial.API;

internal sealed partial class GameItemPurchaseVerifier : ResponseRequest
{
    protected override void HandleResponse(RequestInfo aResponseData)
    {
        if (aResponseData.GetData().ContainsKey(StringResources.RESPONSE_DATA_KEY_PURCHASE))
        {
            PaymentProviderContext purchase = aResponseData.GetData().GetValue(StringResources.RESPONSE_DATA_KEY_PURCHASE);
            if ((purchase != null) && purchase.ContainsKey(StringResources.RESPONSE_DATA_KEY_ITEM))
            {
                PaymentProviderContext item = purchase.GetValue(StringResources.RESPONSE_DATA_KEY_ITEM);
                // The item ID is read as Int32 and compared with the game item's own ID.
                if ((item != null) && this.GetGameItem().HasIdenticalID(item.GetValue(StringResources.KEY_ID).GetInt32()))
                {
                    this.SetState(ActionState.FinishedWithSuccess);
                    return;
                }
            }
        }
        // Every path that does not return early reaches here, including a missing purchase, a
        // missing item and an ID mismatch.
        Log.WriteDebug(StringResources.ErrorReceivedUnknwonProductType);
        this.SetError(new PridavexError(StringResources.ErrorUnexpectedResponseData, StatusCode.InvalidProductType, ErrorCode.GameItemNotPurchased));
        this.SetState(ActionState.FinishedWithFailure);
    }
}
