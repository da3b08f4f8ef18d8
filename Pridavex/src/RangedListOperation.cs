/*
 * Parses the response items, trims them to the requested range and records whether more existed,
 * then stores them and marks the operation successful.
 */
using System.Collections;
using Pridavex.CoreSocial.API.Model;

internal abstract partial class RangedListOperation : ServerRequest
{
	protected override void ApplyResults(RequestInfo info)
	{
		Log.WriteInfo(string.Format(StringResources.Get(268389621), Name));
		IList items = ParseItems(info);
		HasMoreResults = false;
		// With Range.Length 10, eleven parsed items set HasMoreResults and drop the last item. A
		// Range equal to Range.Zero keeps every item.
		if (items.Count > Range.Length && Range != Range.Zero)
		{
			HasMoreResults = true;
			while (items.Count > 0 && items.Count > Range.Length)
			{
				items.RemoveAt(items.Count - 1);
			}
		}
		Items = items;
		OnResultsApplied(info);
		Log.WriteInfo(string.Concat(StringResources.Get(268390162), Items != null ? Items.Count : 0, StringResources.Get(268384526)));
		SetState(ActionState.FinishedWithSuccess);
	}
}
