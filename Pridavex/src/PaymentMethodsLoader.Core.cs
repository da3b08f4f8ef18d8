/*
 * Builds the request path that loads the payment methods for one game item, and keeps that item so
 * the results can be tied back to it.
 */
using Pridavex.CoreSocial.API.Model;

/// <summary>
/// GET payment?item=: entries holding a "payment" node each.
/// </summary>
internal sealed partial class PaymentMethodsLoader
{
    private readonly GameItem m_purchaseItem;

    internal PaymentMethodsLoader(Game game, User user, GameItem purchaseItem, ILockProvider lockProvider) : base(game, user, lockProvider)
    {
        m_purchaseItem = purchaseItem;
    }

    protected override string ExpectedResourceName { get { return StringResources.PATH_PAYMENT_METHODS; } }
    /// <summary>
    /// The item ID is URL-encoded as the query value, so an ID holding &amp; or = stays a single
    /// parameter.
    /// </summary>
    internal override string Path { get { return StringResources.PATH_PAYMENT_METHODS + "?" + StringResources.REQUEST_PARAM_ITEM + "=" + UrlEncoder.EncodeComponent(m_purchaseItem.ID); } }

    internal GameItem GetPurchaseItem() { return m_purchaseItem; }
}
