/*
 * Runs the terms acceptance step. It succeeds at once if the license is already accepted;
 * otherwise it moves to Executing and raises m_termsRequested so the user can be asked.
 * OnTermsAccepted then finishes the action with success, and OnTermsCancelled finishes it as
 * cancelled with a registration error.
 */
using System;
using Pridavex.CoreSocial.API;

internal sealed partial class TermsAcceptanceAction : ServerRequest
{
    public override void Start(ExecutionContext aJobHandler)
    {
        Log.WriteInfo("Executing " + this.GetName() + ".");
        if (this.GetSession().GetClient().IsLicenseAccepted)
        {
            Log.WriteInfo(StringResources.InfoLicenseManagementLicenseAlreadyAccepted);
            this.SetState(ActionState.FinishedWithSuccess);
        }
        else
        {
            lock (this.GetSession())
            {
                // Under the session lock, a cancelling or cancelled action raises no request and
                // keeps its state.
                if ((this.GetState() != ActionState.Cancelling) && (this.GetState() != ActionState.FinishedWithCancel))
                {
                    this.SetState(ActionState.Executing);
                    Log.WriteInfo("Invoking terms and conditions user interface action. (registration job)");
                    EventDispatcher.DoCallback<EventArgs>(this.m_termsRequested, this, EventArgs.Empty);
                }
            }
        }
    }

    /// <summary>
    /// Called once the user answers; after the request is raised, the action stays Executing until
    /// this method or OnTermsCancelled runs.
    /// </summary>
    public void OnTermsAccepted()
    {
        Log.WriteInfo("AcceptLicense invoked, continuing registration job.");
        this.SetState(ActionState.FinishedWithSuccess);
    }

    public void OnTermsCancelled()
    {
        Log.WriteInfo("DeclineLicense invoked, marking registration job as cancelled.");
        this.SetError(new PridavexError(StringResources.ErrorTermsAndConditionsCancelled, StatusCode.IntentionTermsAndConditionsCancelled, ErrorCode.RegistrationFailed));
        this.SetState(ActionState.FinishedWithCancel);
    }
}
