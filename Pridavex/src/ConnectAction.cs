/*
 * Starts a session connection. It finishes at once if the session is already connected; otherwise
 * it subscribes to the session's connect events and calls Connect, with explicit connection info
 * when it has some.
 */
using System;

internal sealed partial class ConnectAction : ServerRequest
{
    public override void Start(ExecutionContext aJobHandler)
    {
        Log.WriteInfo("Executing " + this.GetName() + ".");
        if (this.GetSession().IsConnected())
        {
            this.SetState(ActionState.FinishedWithSuccess);
            return;
        }
        // Locking the session makes the cancel check, the state change and the subscriptions one
        // step for any other code that locks the same session.
        lock (this.GetSession())
        {
            if ((this.GetState() != ActionState.Cancelling) && (this.GetState() != ActionState.FinishedWithCancel))
            {
                this.SetState(ActionState.Executing);
                // Handlers are attached before Connect, so an outcome raised during Connect itself
                // is not missed.
                this.GetSession().Connected += new EventHandler<ConnectionEventArgs>(this.OnConnected);
                this.GetSession().ConnectionFailed += new EventHandler<ConnectionEventArgs>(this.OnConnectionFailed);
                if (this.m_connectionInfo != null)
                {
                    this.GetSession().Connect(this.m_connectionInfo, this.GetState());
                }
                else
                {
                    this.GetSession().Connect(this.GetState());
                }
            }
        }
    }
}
