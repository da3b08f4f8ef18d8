/*
 * Checks a purchase of one game item by sending the item's ID as the item parameter of the
 * purchase path.
 */
using Pridavex.CoreSocial.API.Model;

/// <summary>
/// GET purchase?item=: the data's "purchase" names the bought "item".
/// </summary>
internal sealed partial class GameItemPurchaseVerifier
{
    private readonly GameItem m_gameItem;

    internal GameItemPurchaseVerifier(GameItem gameItem, ILockProvider lockProvider)
    {
        m_gameItem = gameItem;
        // Only the lock provider is set here; no game or user is passed to a base constructor.
        LockProvider = lockProvider;
    }

    protected override string ExpectedResourceName { get { return StringResources.PATH_PURCHASE; } }
    internal override string Path { get { return StringResources.PATH_PURCHASE + "?" + StringResources.REQUEST_PARAM_ITEM + "=" + UrlEncoder.EncodeComponent(m_gameItem.ID); } }

    internal GameItem GetGameItem() { return m_gameItem; }
}
