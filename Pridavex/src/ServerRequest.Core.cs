using System;
using System.Collections.Generic;
using Pridavex.CoreSocial.API;
using Pridavex.CoreSocial.API.Model;

internal abstract partial class ServerRequest
{
    private readonly object m_stateLock = new object();
    private ActionState m_state = ActionState.Pending;
    private List<IOperation> _children;
    private Game m_game;
    private User m_user;
    private Device m_device;

    protected ServerRequest()
    {
    }

    protected ServerRequest(Game game, User user, ILockProvider lockProvider)
    {
        m_game = game;
        m_user = user;
        LockProvider = lockProvider;
    }

    public event EventHandler<RequestCompletedEventArgs> Completed;

    /// <summary>
    /// The processor that sends this request; loaders made without one get it set before they start.
    /// </summary>
    internal ILockProvider LockProvider { get; set; }
    public string Name { get { return GetType().Name; } }
    public ActionState State { get { return m_state; } }
    public PridavexError Error { get; private set; }
    protected string ResponseTag { get; set; }

    /// <summary>
    /// The resource an answer must name; null accepts any.
    /// </summary>
    protected virtual string ExpectedResourceName { get { return null; } }
    protected virtual bool UsesCustomFailureHandling { get { return false; } }

    /// <summary>
    /// The HTTP method, the path relative to the server URL (with its query) and the JSON body.
    /// </summary>
    internal virtual string Method { get { return Consts.HttpMethodGet; } }
    internal virtual string Path { get { return ExpectedResourceName; } }

    internal virtual string BuildBody()
    {
        return string.Empty;
    }

    public string GetName() { return Name; }
    public ActionState GetState() { return m_state; }
    public virtual bool IsAsynchronous() { return true; }
    internal Session GetSession() { return LockProvider.Session; }
    internal Game GetGame() { return m_game ?? GetSession().GetClient().Game; }
    internal User GetUser() { return m_user ?? GetSession().User; }
    internal Device GetDevice() { return m_device ?? GetSession().Device; }
    internal void SetDevice(Device device) { m_device = device; }
    internal void SetError(PridavexError error) { Error = error; }

    /// <summary>
    /// A finished state is final. Entering one raises Completed once.
    /// </summary>
    internal void SetState(ActionState state)
    {
        lock (m_stateLock)
        {
            if (IsFinished(m_state))
            {
                return;
            }
            m_state = state;
        }
        EventHandler<RequestCompletedEventArgs> completed = Completed;
        if (IsFinished(state) && completed != null)
        {
            completed(this, new RequestCompletedEventArgs(this));
        }
    }

    internal static bool IsFinished(ActionState state)
    {
        return state == ActionState.FinishedWithCancel || state == ActionState.FinishedWithFailure || state == ActionState.FinishedWithSuccess;
    }

    internal void AddCompletedHandler(EventHandler<RequestCompletedEventArgs> handler)
    {
        Completed += handler;
    }

    internal void AddStatusHandler(EventHandler<StatusEventArgs> handler)
    {
        Completed += (sender, e) => handler(sender, e);
    }

    protected virtual StepOutcome HandleFailure(RequestInfo info, ref OperationResult result)
    {
        return StepOutcome.FinishWithFailure;
    }

    protected virtual StepOutcome HandleCustomFailure(RequestInfo info, ref OperationResult result)
    {
        return HandleFailure(info, ref result);
    }

    protected virtual void ApplyResults(RequestInfo info)
    {
        SetState(ActionState.FinishedWithSuccess);
    }

    /// <summary>
    /// A request needs a processor to be sent to.
    /// </summary>
    protected virtual StepOutcome CheckPreconditions()
    {
        return LockProvider == null ? StepOutcome.FinishWithFailure : StepOutcome.Continue;
    }

    /// <summary>
    /// FinishWithSuccess from the preconditions means there is nothing to send: Skip.
    /// </summary>
    private StepOutcome Validate()
    {
        StepOutcome outcome = CheckPreconditions();
        return outcome == StepOutcome.FinishWithSuccess ? StepOutcome.Skip : outcome;
    }

    /// <summary>
    /// Clears what an earlier run left.
    /// </summary>
    protected virtual void PrepareRequest()
    {
        Error = null;
        ResponseTag = null;
    }

    /// <summary>
    /// A request with jobs runs them one after another (it is their context, so they get none)
    /// instead of sending itself; otherwise the processor sends it.
    /// </summary>
    private void Send()
    {
        if (_children != null && _children.Count > 0)
        {
            _children[0].Start(null);
        }
        else
        {
            LockProvider.Send(this);
        }
    }

    internal void AddJob(IOperation job)
    {
        if (_children == null)
        {
            _children = new List<IOperation>();
        }
        _children.Add(job);
        job.Completed += OnChildCompleted;
    }

    private void OnChildCompleted(object sender, RequestCompletedEventArgs e)
    {
        IOperation child = e.GetOperation();
        child.Completed -= OnChildCompleted;
        _children.Remove(child);
        if (child.State != ActionState.FinishedWithSuccess)
        {
            SetError(child is ServerRequest ? ((ServerRequest) child).Error : null);
            SetState(ActionState.FinishedWithFailure);
        }
        else if (_children.Count > 0)
        {
            _children[0].Start(null);
        }
        else
        {
            SetState(ActionState.FinishedWithSuccess);
        }
    }
}
