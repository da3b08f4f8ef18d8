/*
 * Base for controllers that run one server request at a time: SubmitRequest clears Error,
 * remembers the request, hooks its completion and puts it on the client's queue. When the request
 * finishes, OnCompleted forgets it, raises ResponseReceived whatever the outcome, then hands it to
 * OnRequestCompleted, which subclasses may override. m_request is the only state that
 * IsProcessing, Cancel and the completion path share.
 */
using System;
using Pridavex.CoreSocial.API;
using Pridavex.CoreSocial.API.Model;

/// <summary>
/// A controller submits one request at a time to the client's queue and reports through its
/// events, which reach the game through the client's event dispatcher.
/// </summary>
internal abstract class RequestControllerBase : IRequestController
{
    private ServerRequest m_request;

    protected RequestControllerBase(PridavexClient client)
    {
        Client = client;
    }

    public event EventHandler<RequestControllerEventArgs<IRequestController>> RequestCancelled;
    public event EventHandler<RequestControllerEventArgs<IRequestController>> RequestFailed;
    public event EventHandler<RequestControllerEventArgs<IRequestController>> RequestEnqueued;
    public event EventHandler<RequestControllerEventArgs<IRequestController>> ResponseReceived;

    public PridavexClient Client { get; private set; }
    public Session Session { get { return Client.Session; } }
    public object Tag { get; set; }
    public PridavexError Error { get; private set; }

    public bool IsProcessing
    {
        // Reads the field once so the null check and the State read see the same request, even if
        // OnCompleted clears the field in between.
        get { ServerRequest request = m_request; return request != null && !ServerRequest.IsFinished(request.State); }
    }

    public void Cancel()
    {
        // With no request in flight this does nothing; otherwise it cancels only the latest
        // submitted request, with a RequestIsCancelled error.
        ServerRequest request = m_request;
        if (request != null)
        {
            request.Cancel(new PridavexError(GsNetworkingError.RequestIsCancelled, StatusCode.RequestCancelled));
        }
    }

    protected void SetError(PridavexError error)
    {
        Error = error;
    }

    protected void RaiseRequestCancelled(RequestControllerEventArgs<IRequestController> e)
    {
        EventDispatcher.Raise(RequestCancelled, this, e);
    }

    protected void RaiseRequestFailed(RequestControllerEventArgs<IRequestController> e)
    {
        EventDispatcher.Raise(RequestFailed, this, e);
    }

    protected void SubmitRequest(ServerRequest request)
    {
        SetError(null);
        m_request = request;
        // The completion handler is attached before the request is queued, so a request that
        // finishes at once still reaches OnCompleted; RequestEnqueued is raised just before the
        // Add.
        request.AddCompletedHandler(OnCompleted);
        EventDispatcher.Raise(RequestEnqueued, this, new RequestControllerEventArgs<IRequestController>(this));
        Client.GetQueue().Add(request);
    }

    private void OnCompleted(object sender, RequestCompletedEventArgs e)
    {
        ServerRequest request = (ServerRequest) e.GetOperation();
        // The field is cleared only if it still holds this request; if another one was submitted
        // meanwhile, IsProcessing and Cancel keep pointing at the newer one.
        if (m_request == request)
        {
            m_request = null;
        }
        EventDispatcher.Raise(ResponseReceived, this, new RequestControllerEventArgs<IRequestController>(this));
        OnRequestCompleted(request);
    }

    /// <summary>
    /// A failed or cancelled request sets Error and raises RequestFailed or RequestCancelled.
    /// </summary>
    protected virtual void OnRequestCompleted(ServerRequest request)
    {
        if (request.State == ActionState.FinishedWithSuccess)
        {
            return;
        }
        SetError(request.Error);
        if (request.State == ActionState.FinishedWithCancel)
        {
            RaiseRequestCancelled(new RequestControllerEventArgs<IRequestController>(this));
        }
        else
        {
            RaiseRequestFailed(new RequestControllerEventArgs<IRequestController>(this));
        }
    }
}
