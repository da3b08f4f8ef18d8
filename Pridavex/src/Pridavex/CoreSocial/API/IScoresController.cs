/*
 * Declares a pageable controller that loads scores within a ScoreSearchList. Overloads pick the
 * window by starting rank and limit, by an explicit Range, around a User or around a Score. Some
 * also take a mode, a Game or a score to inject.
 */
using Pridavex.CoreSocial.API.Model;
using System;
namespace Pridavex.CoreSocial.API
{
	public interface IScoresController : IRequestController, IRequestListController, IRequestPageableListController, IScoreSearchListProvider
	{
		event EventHandler<RequestControllerEventArgs<IScoresController>> ScoresLoaded;

		ScoreSearchList SearchList
		{
			get;
		}
		Score[] Scores
		{
			get;
		}
		Score ForScore
		{
			get;
		}
		/// <summary>
		/// Mode is a uint, the same type as the mode arguments of the LoadScores overloads.
		/// </summary>
		uint Mode
		{
			get;
		}

		void LoadScores(ScoreSearchList list, ulong rank, uint limit);
		void LoadScores(ScoreSearchList list, ulong rank, uint limit, uint mode, Game game);

		void LoadScores(ScoreSearchList list, Range range);
		void LoadScores(ScoreSearchList list, Range range, Score scoreToInject);
		void LoadScores(ScoreSearchList list, Range range, uint mode);

		void LoadScores(ScoreSearchList list, Range range, Score scoreToInject, Game game);
		void LoadScores(ScoreSearchList list, Range range, uint mode, Game game);

		/// <summary>
		/// The User and Score overloads take a limit in place of a Range.
		/// </summary>
		void LoadScores(ScoreSearchList list, User user, uint limit);
		void LoadScores(ScoreSearchList list, User user, uint limit, uint mode);
		void LoadScores(ScoreSearchList list, User user, uint limit, uint mode, Game game);

		void LoadScores(ScoreSearchList list, Score score, uint limit);
		void LoadScores(ScoreSearchList list, Score score, uint limit, Game game);
	}
}
