/*
 * Declares a controller that loads one Game from an Activity or a given Game, or loads the current
 * game, with an optional updateSession flag.
 */
using Pridavex.CoreSocial.API.Model;
using System;
namespace Pridavex.CoreSocial.API
{
	public interface IGameController : IRequestController
	{
		event EventHandler<RequestControllerEventArgs<IGameController>> GameLoaded;

		Game Game
		{
			get;
		}

		void LoadGame(Activity activity);
		void LoadGame(Game game);

		void LoadCurrentGame();
		void LoadCurrentGame(bool updateSession);
	}
}
