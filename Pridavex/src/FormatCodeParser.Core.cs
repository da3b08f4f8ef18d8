using System.Collections.Generic;

internal static partial class FormatCodeParser
{
    /// <summary>
    /// A format code is a response tag followed by data tags, e.g. "R0sq": the steps in order.
    /// </summary>
    internal static IList<FieldValue> Parse(string tag, IValueConverter attrs)
    {
        List<FieldValue> ops = new List<FieldValue>();
        ParseResponseTag(tag, attrs, false, ops);
        return ops;
    }

    /// <summary>
    /// The rest of the tag, from index on, is read as data tags; they map array entries when the
    /// response tag closed an array.
    /// </summary>
    private static void ParseResponse(string tag, int index, IList<FieldValue> ops)
    {
        if (index < tag.Length)
        {
            ParseDataTag(tag.Substring(index), null, ops.Count > 0 && ops[0] is EndArrayAction, ops);
        }
    }
}
