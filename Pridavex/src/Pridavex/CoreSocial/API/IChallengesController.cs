/*
 * Declares a list controller that loads challenges for a ChallengesList, optionally narrowed to
 * one Game, and exposes them as an array.
 */
using Pridavex.CoreSocial.API.Model;
using System;
namespace Pridavex.CoreSocial.API
{
	public interface IChallengesController : IRequestController, IRequestListController
	{
		event EventHandler<RequestControllerEventArgs<IChallengesController>> ChallengesLoaded;
		Challenge[] Challenges
		{
			get;
		}
		ChallengesList List
		{
			get;
		}

		void LoadChallenges(ChallengesList list);
		void LoadChallenges(ChallengesList list, Game game);
	}
}
