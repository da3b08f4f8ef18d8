/*
 * Declares a controller for one challenge: it creates a challenge with a Money stake and accepts,
 * rejects or submits a Score for one, with one event declared per action. It also implements
 * IStakeProvider and exposes the current Challenge.
 */
using Pridavex.CoreSocial.API.Model;
using System;
namespace Pridavex.CoreSocial.API
{
	public interface IChallengeController : IRequestController, IStakeProvider
	{
		event EventHandler<RequestControllerEventArgs<IChallengeController>> ChallengeCreated;
		event EventHandler<RequestControllerEventArgs<IChallengeController>> ChallengeAccepted;
		event EventHandler<RequestControllerEventArgs<IChallengeController>> ChallengeRejected;
		event EventHandler<RequestControllerEventArgs<IChallengeController>> ChallengeSubmitted;

		Challenge Challenge
		{
			get;
		}

		/// <summary>
		/// Each later overload adds to this one: a contestant, then either mode and level or a
		/// Score, and then a Context.
		/// </summary>
		void CreateChallenge(Money stake);
		void CreateChallenge(Money stake, User contestant);
		void CreateChallenge(Money stake, User contestant, uint mode, uint level);
		void CreateChallenge(Money stake, User contestant, Score score);
		void CreateChallenge(Money stake, User contestant, uint mode, uint level, Context context);
		void CreateChallenge(Money stake, User contestant, Score score, Context context);

		void Accept(Challenge challenge);
		void Reject(Challenge challenge);
		void SubmitResult(Challenge challenge, Score score);
	}
}
