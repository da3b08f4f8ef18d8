/*
 * Checks whether a challenge can be created. It fails without a valid device or a challenge. An
 * invalid, still-Created challenge with no contender score becomes an accepted challenge when its
 * contender owns the current session.
 */
using Pridavex.CoreSocial.API.Model;

internal sealed partial class ChallengeCreator : ServerRequest
{
    protected override StepOutcome CheckPreconditions()
    {
        if ((this.GetDevice() == null) || !this.GetDevice().IsValid())
        {
            return StepOutcome.FinishWithFailure;
        }
        if (this.GetChallenge() == null)
        {
            return StepOutcome.FinishWithFailure;
        }
        // Only a challenge that fails IsValid, is still Created and has no contender score skips
        // the base checks; every other challenge falls through to them.
        if (!this.GetChallenge().IsValid() && (this.GetChallenge().State == ChallengeState.Created) && (this.GetChallenge().ContenderScore == null))
        {
            if ((this.GetChallenge().Contender != null) && this.GetChallenge().Contender.OwnsCurrentSession)
            {
                Log.WriteInfo(StringResources.InfoChallengeAcceptingChallenge);
                // The challenge is rebuilt with the current user and three null arguments, and the
                // step finishes as success without running the base checks.
                this.SetChallenge(new Challenge(this.GetChallenge(), this.GetUser(), null, null, null));
                return StepOutcome.FinishWithSuccess;
            }
            Log.WriteInfo(StringResources.InfoChallengeSelfReady);
            return StepOutcome.FinishWithFailure;
        }
        return base.CheckPreconditions();
    }
}
