/*
 * Reads the text of the current XML element and turns it into a trimmed string or a UTC date,
 * falling back to null or to a default the caller gives.
 */
using System;
using System.Globalization;
using System.Xml;

internal static partial class NewsFeedReader
{
    /// <summary>
    /// The element's text or CDATA content, trimmed; null for an empty element.
    /// </summary>
    private static string GetTextWithoutCdata(XmlReader reader)
    {
        // Read moves onto the element's first child and leaves the reader there, not past the end
        // tag. A child that is an element or a comment rather than text gives null.
        if (reader.IsEmptyElement || !reader.Read())
        {
            return null;
        }
        return reader.NodeType == XmlNodeType.Text || reader.NodeType == XmlNodeType.CDATA ? reader.Value.Trim() : null;
    }

    private static DateTime GetDateTimeWithoutCdata(XmlReader reader, DateTime defaultValue)
    {
        DateTime value;
        // Text that does not parse gives defaultValue, and so does the null returned for an empty
        // element. AdjustToUniversal turns a time with an offset such as +02:00 into UTC.
        return DateTime.TryParse(GetTextWithoutCdata(reader), CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal, out value) ? value : defaultValue;
    }
}
