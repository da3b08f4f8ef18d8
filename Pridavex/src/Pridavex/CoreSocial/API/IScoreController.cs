/*
 * Declares a controller that submits a Score, optionally for a given Game. Through IScoreProvider
 * it also builds scores from a result and a mode.
 */
using Pridavex.CoreSocial.API.Model;
using System;
namespace Pridavex.CoreSocial.API
{
	public interface IScoreController : IRequestController, IScoreProvider
	{
		event EventHandler<RequestControllerEventArgs<IScoreController>> ScoreSubmitted;
		Score Score
		{
			get;
		}
		User User
		{
			get;
		}
		Game Game
		{
			get;
		}
		void Submit(Score score);
		void Submit(Score score, Game game);
	}

	public interface IScoreProvider
	{
		/// <summary>
		/// Overloads take the result as a double or a TimeSpan, with an optional minor result,
		/// level and Context. A level is only accepted together with a Context.
		/// </summary>
		Score CreateScore(double result, uint mode);
		Score CreateScore(double result, uint mode, Context context);
		Score CreateScore(double result, double minorResult, uint mode);
		Score CreateScore(double result, double minorResult, uint mode, uint level, Context context);
		Score CreateScore(TimeSpan result, uint mode);
		Score CreateScore(TimeSpan result, uint mode, Context context);
		Score CreateScore(TimeSpan result, double minorResult, uint mode);
		Score CreateScore(double result, TimeSpan minorResult, uint mode, uint level, Context context);
	}
}
