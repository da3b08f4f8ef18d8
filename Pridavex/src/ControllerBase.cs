/*
 * Sorts a finished request by its State: success goes to the abstract OnRequestSucceeded, failure
 * goes to OnRequestFailed, and any other state goes to the base handling.
 */
using Pridavex.CoreSocial.API;

/// <summary>
/// A controller whose requests end in OnRequestSucceeded or OnRequestFailed.
/// </summary>
internal abstract class ControllerBase : RequestControllerBase
{
    protected ControllerBase(PridavexClient client) : base(client)
    {
    }

    protected override void OnRequestCompleted(ServerRequest request)
    {
        if (request.State == ActionState.FinishedWithSuccess)
        {
            OnRequestSucceeded(request);
        }
        else if (request.State == ActionState.FinishedWithFailure)
        {
            OnRequestFailed(request, request.Error);
        }
        else
        {
            base.OnRequestCompleted(request);
        }
    }

    protected abstract void OnRequestSucceeded(ServerRequest request);

    protected virtual void OnRequestFailed(ServerRequest request, PridavexError error)
    {
        // The error is stored before the event is raised, so handlers of RequestFailed can already
        // read it.
        SetError(error);
        RaiseRequestFailed(new RequestControllerEventArgs<IRequestController>(this));
    }
}
