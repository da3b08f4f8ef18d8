/*
 * Declares a pageable list controller that loads games for a Range, optionally narrowed by a
 * GamesList, a User or both. Previous and next ranges come from IRequestPageableListController.
 */
using Pridavex.CoreSocial.API.Model;
using System;
namespace Pridavex.CoreSocial.API
{
	public interface IGamesController : IRequestController, IRequestListController, IRequestPageableListController
	{
		event EventHandler<RequestControllerEventArgs<IGamesController>> GamesLoaded;
		
		Game[] Games
		{
			get;
		}
		
		GamesList List
		{
			get;
		}
		
		void LoadGames(Range range);
		void LoadGames(Range range, GamesList list);
		void LoadGames(Range range, User user);
		void LoadGames(Range range, GamesList list, User user);
	}
}
