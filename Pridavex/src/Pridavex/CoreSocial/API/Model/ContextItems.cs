/*
 * Stores a game's named values for a user or a score in a dictionary. Nested Context objects share
 * their parent's version. The typed indexers return a default when a name is missing or holds a
 * value of another type.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Pridavex.CoreSocial.API.Model
{
    /// <summary>
    /// Named values a game keeps with a user or a score.
    /// </summary>
    public sealed class Context : IContextItem
    {
        private readonly Dictionary<string, object> m_items = new Dictionary<string, object>();

        public Context(int version)
        {
            Version = version;
        }

        public int Version { get; private set; }
        public int Count { get { return m_items.Count; } }

        /// <summary>
        /// Adding a name that already exists replaces its value instead of throwing, so the last
        /// write wins.
        /// </summary>
        public void Add(string name, string value) { m_items[name] = value; }
        public void Add(string name, int value) { m_items[name] = value; }
        public void AddItem(string name, object value) { m_items[name] = value; }
        public bool Contains(string name) { return m_items.ContainsKey(name); }
        public void Remove(string name) { m_items.Remove(name); }
        public void Clear() { m_items.Clear(); }

        public IContextItem AddObject(string name)
        {
            // The child takes the parent's Version and replaces whatever the name held before.
            Context item = new Context(Version);
            m_items[name] = item;
            return item;
        }

        public object Get(string name)
        {
            object value;
            // A missing name and a stored null both give null here.
            return m_items.TryGetValue(name, out value) ? value : null;
        }

        public string this[string name, string defaultValue]
        {
            // Example: a stored int 5 read through this string indexer gives defaultValue, because
            // as string yields null for it.
            get { return Get(name) as string ?? defaultValue; }
        }

        public int this[string name, int defaultValue]
        {
            // Only a boxed int matches, so a stored long or the string "5" gives defaultValue.
            get { object value = Get(name); return value is int ? (int) value : defaultValue; }
        }

        /// <summary>
        /// Enumeration follows Dictionary order, which is not guaranteed to be the order of
        /// insertion.
        /// </summary>
        public IEnumerator<KeyValuePair<string, object>> GetEnumerator() { return m_items.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }
}
