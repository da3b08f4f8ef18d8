/*
 * Declares a list controller for game items. It loads them from local storage or by GameItemsList,
 * with an optional currency, tags and TagSearchOperator, and exposes those inputs as properties.
 */
using Pridavex.CoreSocial.API.Model;
using System;
using System.Collections.Generic;
namespace Pridavex.CoreSocial.API
{
	public interface IGameItemsController : IRequestController, IRequestListController
	{
		event EventHandler<RequestControllerEventArgs<IGameItemsController>> GameItemsLoaded;

		GameItem[] GameItems
		{
			get;
		}

		GameItemsList List
		{
			get;
		}

		string[] Tags
		{
			get;
		}

		TagSearchOperator SearchOperator
		{
			get;
		}

		string Currency
		{
			get;
		}

		/// <summary>
		/// There are two indexers: one keyed by product ID, and one keyed by name with a flag for
		/// ignoring case.
		/// </summary>
		GameItem this[string productID] { get; }
		GameItem this[string name, bool ignoreCase] { get; }

		void LoadLocalItems();
		void LoadItems(GameItemsList list);
		void LoadItems(GameItemsList list, string currency);
		void LoadItems(GameItemsList list, string currency, IEnumerable<string> tags, TagSearchOperator searchOperator);
	}
}
