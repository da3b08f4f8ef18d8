/*
 * Describes a named collection of context values that enumerates as name/value pairs. Strings,
 * ints and arbitrary objects are added by name. AddObject returns an IContextItem, so one item can
 * hold further items.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Pridavex.CoreSocial.API.Model
{
	#region Interface IContextItem
	
	public interface IContextItem:IEnumerable<KeyValuePair<string, object>>, IEnumerable
	{
        #region Methods

        void Add(string name, String    value);
		void Add(string name, int       value);
	    void AddItem(string name, Object value);
        IContextItem AddObject(string name);

	    bool Contains(string name);
	    
	    /// <summary>
	    /// Get returns object, so callers must cast the result to the type that was stored.
	    /// </summary>
	    Object Get(string name);

		void Remove(string name);
		void Clear();

	    #endregion

        #region Properties

        /// <returns>The number of context items in the context.</returns>
        int Count { get; }

        /** @cond IGNORE */
        /// <summary>Indexer to access String context object items.</summary>
        string this[string name, string defaultValue] { get; }
	    /// <summary>Indexer to access Int context object items.</summary>
	    int this[string name, int defaultValue] { get; }
	    /** @endcond */

	    #endregion
	}
	
	#endregion
}
