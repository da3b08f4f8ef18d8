/*
 * An immutable news entry created inside the SDK, holding a title, description, guid, author,
 * link, date and event flag.
 */
using System;

namespace Pridavex.CoreSocial.API.Model
{
    /// <summary>
    /// One news entry; sorting puts the newest first.
    /// </summary>
    public sealed class NewsFeedItem : IComparable<NewsFeedItem>
    {
        internal NewsFeedItem(string title, string description, string guid, string authorId, string authorLogin, string link, DateTime date, bool isEvent)
        {
            Title = title;
            Description = description;
            Guid = guid;
            AuthorId = authorId;
            AuthorLogin = authorLogin;
            Link = link;
            Date = date;
            IsEvent = isEvent;
        }

        public string Title { get; private set; }
        public string Description { get; private set; }
        public string Guid { get; private set; }
        public string AuthorId { get; private set; }
        public string AuthorLogin { get; private set; }
        public string Link { get; private set; }
        public DateTime Date { get; private set; }
        public bool IsEvent { get; private set; }

        public int CompareTo(NewsFeedItem other)
        {
            // Comparing other against this reverses the usual order, so a later date sorts first
            // (a March item comes before a January one). Equal dates give 0. other must not be
            // null, because its Date is read directly.
            return other.Date.CompareTo(Date);
        }
    }
}
