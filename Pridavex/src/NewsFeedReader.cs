/*
 * Parses an RSS-style XML feed into NewsFeedItem objects by streaming through the reader and
 * collecting fields while inside an item element. At each item end tag it stores a complete item
 * and resets all per-item fields. Title and description are required. Guid, link, pubDate, the
 * author ID and login from dc:creator, and an event flag from an sl:data element matching
 * eventType are optional. The result is sorted, and any failure while parsing is logged and
 * rethrown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using Pridavex.CoreSocial.API.Model;

internal static partial class NewsFeedReader
{
    public static NewsFeedItem[] ParseNewsFeed(TextReader input, string eventType)
    {
        // Only input is checked; a null eventType just means no item is ever flagged as an event.
        if (input == null)
        {
            throw new ArgumentNullException("input");
        }
        // Ignoring comments, processing instructions and whitespace means the loop sees fewer node
        // types.
        XmlReaderSettings settings = new XmlReaderSettings();
        settings.IgnoreComments = true;
        settings.IgnoreProcessingInstructions = true;
        settings.IgnoreWhitespace = true;
        List<NewsFeedItem> list = new List<NewsFeedItem>();
        // These locals hold the current item's fields between its start and end tags and are reset
        // at each item end.
        bool inItem = false;
        string title = null;
        string description = null;
        string guid = null;
        string link = null;
        string authorId = null;
        string authorLogin = null;
        DateTime pubDate = DateTime.MinValue;
        bool isEvent = false;
        try
        {
            using (XmlReader reader = XmlReader.Create(input, settings))
            {
                while (reader.Read())
                {
                    switch (reader.NodeType)
                    {
                        case XmlNodeType.Element:
                            if (reader.Name == "item")
                            {
                                inItem = true;
                                break;
                            }
                            // Elements outside an item are ignored, because inItem stays false
                            // until an item start tag is read.
                            if (inItem)
                            {
                                if (reader.Name == "title")
                                {
                                    title = GetTextWithoutCdata(reader);
                                    break;
                                }
                                if (reader.Name == "description")
                                {
                                    description = GetTextWithoutCdata(reader);
                                    break;
                                }
                                if (reader.Name == "guid")
                                {
                                    guid = GetTextWithoutCdata(reader);
                                    break;
                                }
                                if (reader.Name == "link")
                                {
                                    link = GetTextWithoutCdata(reader);
                                    break;
                                }
                                // The pubDate branch has no break, so the dc:creator and sl:data
                                // checks still run but cannot match the name, and control reaches
                                // the continue below.
                                if (reader.Name == "pubDate")
                                {
                                    pubDate = GetDateTimeWithoutCdata(reader, DateTime.MinValue);
                                }
                                if ((reader.Name == "dc:creator") && reader.HasAttributes)
                                {
                                    // MoveToAttribute puts the reader on the attribute and
                                    // ReadAttributeValue moves it to the attribute's text node, so
                                    // reader.Value is the attribute text.
                                    if (reader.MoveToAttribute("ID") && reader.ReadAttributeValue())
                                    {
                                        authorId = reader.Value;
                                    }
                                    if (reader.MoveToAttribute("Login") && reader.ReadAttributeValue())
                                    {
                                        authorLogin = reader.Value;
                                    }
                                }
                                // An sl:data element is used only when its ID attribute equals
                                // eventType exactly; then the next node read is its content. For
                                // example, with eventType "x", <sl:data ID="x">true</sl:data> sets
                                // isEvent.
                                if (((reader.Name == "sl:data") && reader.HasAttributes) && (reader.MoveToAttribute("ID") && reader.ReadAttributeValue()))
                                {
                                    if ((eventType != null) && (string.Compare(reader.Value, eventType, StringComparison.Ordinal) == 0))
                                    {
                                        if (reader.Read())
                                        {
                                            // The comparison is ordinal and case-sensitive, so
                                            // "True" leaves isEvent false.
                                            isEvent = string.Compare("true", reader.Value, StringComparison.Ordinal) == 0;
                                        }
                                    }
                                    else
                                    {
                                        continue;
                                    }
                                }
                            }
                            continue;

                        case XmlNodeType.EndElement:
                            if (reader.Name == "item")
                            {
                                // Items missing a title or description are discarded, but their
                                // fields are still reset.
                                if (!string.IsNullOrEmpty(title) && !string.IsNullOrEmpty(description))
                                {
                                    list.Add(new NewsFeedItem(title, description, guid, authorId, authorLogin, link, pubDate, isEvent));
                                }
                                inItem = false;
                                title = null;
                                description = null;
                                guid = null;
                                authorId = null;
                                authorLogin = null;
                                link = null;
                                pubDate = DateTime.MinValue;
                                isEvent = false;
                            }
                            continue;
                        default:
                            continue;
                    }
                }
            }
            // List.Sort orders the items by NewsFeedItem's default comparison.
            list.Sort();
            return list.ToArray();
        }
        catch (Exception exception)
        {
            // A bare throw rethrows the original exception with its stack trace after logging.
            Log.WriteError(exception);
            throw;
        }
    }
}
