using Pridavex.CoreSocial.API.Model;

/// <summary>
/// The registration job's last step: connects the session (with the given device, else the
/// session's own) and finishes as the connection does.
/// </summary>
internal sealed partial class ConnectAction
{
    private readonly Device m_connectionInfo;

    internal ConnectAction(ILockProvider lockProvider, Device connectionInfo) : base(null, null, lockProvider)
    {
        m_connectionInfo = connectionInfo;
    }

    private void OnConnected(object sender, ConnectionEventArgs e)
    {
        Detach();
        SetState(ActionState.FinishedWithSuccess);
    }

    private void OnConnectionFailed(object sender, ConnectionEventArgs e)
    {
        Detach();
        SetError(e.Error);
        SetState(ActionState.FinishedWithFailure);
    }

    private void Detach()
    {
        GetSession().Connected -= OnConnected;
        GetSession().ConnectionFailed -= OnConnectionFailed;
    }
}
