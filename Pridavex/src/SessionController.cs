using System;
using Pridavex.CoreSocial.API;

/// <summary>
/// Authenticate runs the registration job on an ActionRunner: the terms, the device's
/// registration, the connection. The first step that does not succeed ends the job: the later
/// ones are cancelled and RequestCancelled or RequestFailed tells how it ended.
/// </summary>
internal sealed class SessionController : RequestControllerBase, ISessionController
{
    internal SessionController(PridavexClient client) : base(client)
    {
    }

    public event EventHandler<SessionEventArgs> SessionAuthenticated;

    public void Authenticate()
    {
        ILockProvider context = Client.GetRequestContext();
        ServerRequest[] jobs = { new TermsAcceptanceAction(context, Client.OnTermsRequested), new DeviceRegistration(context), new ConnectAction(context, null) };
        ActionRunner runner = new ActionRunner();
        foreach (ServerRequest job in jobs)
        {
            // Added before the runner's own handler, so a later job is cancelled before it starts.
            job.AddCompletedHandler((sender, e) => OnJobCompleted(jobs, (ServerRequest) e.GetOperation()));
            runner.AddJob(job);
        }
        runner.Start();
    }

    private void OnJobCompleted(ServerRequest[] jobs, ServerRequest job)
    {
        int index = Array.IndexOf(jobs, job);
        for (int i = 0; i < index; i++)
        {
            if (jobs[i].State != ActionState.FinishedWithSuccess)
            {
                return;
            }
        }
        if (job.State == ActionState.FinishedWithSuccess)
        {
            if (index == jobs.Length - 1)
            {
                EventDispatcher.Raise(SessionAuthenticated, this, new SessionEventArgs(Session));
            }
            return;
        }
        for (int i = index + 1; i < jobs.Length; i++)
        {
            jobs[i].Cancel(new PridavexError(GsNetworkingError.RequestIsCancelled, StatusCode.RequestCancelled));
        }
        OnRequestCompleted(job);
    }
}
