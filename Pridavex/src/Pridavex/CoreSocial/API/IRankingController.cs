/*
 * Declares a controller that loads a ranking within a ScoreSearchList, keyed by a Score, a mode,
 * or a user and a mode, each optionally for a specific Game.
 */
using Pridavex.CoreSocial.API.Model;
using System;
namespace Pridavex.CoreSocial.API
{
	/// <summary>
	/// It also supplies score search lists through IScoreSearchListProvider.
	/// </summary>
	public interface IRankingController : IRequestController, IScoreSearchListProvider
	{
		event EventHandler<RequestControllerEventArgs<IRankingController>> RankingLoaded;

		ScoreSearchList SearchList
		{
			get;
		}

		User User
		{
			get;
		}
		uint Mode
		{
			get;
		}
		ulong Rank
		{
			get;
		}
		Score Score
		{
			get;
		}
		Game Game
		{
			get;
		}

		ulong TotalScoresCount
		{
			get;
		}

		void LoadRanking(ScoreSearchList list, Score score);
		void LoadRanking(ScoreSearchList list, Score score, Game game);
		void LoadRanking(ScoreSearchList list, uint mode);
		void LoadRanking(ScoreSearchList list, uint mode, Game game);
		void LoadRanking(ScoreSearchList list, User user, uint mode);
		void LoadRanking(ScoreSearchList list, User user, uint mode, Game game);
	}
}
