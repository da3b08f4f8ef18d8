using System.Collections;
using System.Collections.Generic;
using Pridavex.CoreSocial.API.Model;

internal abstract partial class RangedListOperation
{
    protected RangedListOperation()
    {
        Range = Range.Zero;
    }

    protected RangedListOperation(Game game, User user, ILockProvider lockProvider) : base(game, user, lockProvider)
    {
        Range = Range.Zero;
    }

    public bool HasMoreResults { get; protected set; }
    public Range Range { get; private set; }
    public IList Items { get; private set; }

    internal Range GetRange() { return Range; }
    internal void SetRange(Range range) { Range = range; }
    internal IList GetItems() { return Items; }
    internal void SetItems(IList items) { Items = items; }

    /// <summary>
    /// Never null; an answer of null gives an empty list without asking LoadItems.
    /// </summary>
    private IList ParseItems(RequestInfo info)
    {
        IList items = info == null ? null : LoadItems(info);
        return items ?? new List<object>();
    }

    /// <summary>
    /// By default the items are the answer's data nodes.
    /// </summary>
    protected virtual IList LoadItems(RequestInfo info)
    {
        Payload data = info.GetData();
        return data == null ? null : new List<Payload>(data.GetChildren());
    }

    protected virtual void OnResultsApplied(RequestInfo info)
    {
    }
}
