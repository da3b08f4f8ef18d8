using System;

namespace Pridavex.CoreSocial.API.Model
{
    /// <summary>
    /// The player's connection to the server: this machine's device and, once authenticated, the
    /// user. A session saved by an earlier run is read back when it is made.
    /// </summary>
    public sealed class Session
    {
        private readonly PridavexClient m_client;

        internal Session(PridavexClient client)
        {
            m_client = client;
            Device = new Device(null, null, 0, Device.HostPlatform);
            SecureDataStore.ReadSession(this);
        }

        internal event EventHandler<ConnectionEventArgs> Connected;
        internal event EventHandler<ConnectionEventArgs> ConnectionFailed;

        public SessionStatus Status { get; private set; }
        public bool IsAuthenticated { get { return Status == SessionStatus.Authenticated; } }
        public User User { get; internal set; }
        public Device Device { get; internal set; }

        public PridavexClient GetClient() { return m_client; }
        public bool IsConnected() { return IsAuthenticated; }
        internal CryptoKeySource GetKeySource() { return m_client.GetKeySource(); }

        /// <summary>
        /// No social provider exists here: each network is known but never connected.
        /// </summary>
        public ISocialNetwork GetSocialNetwork(SocialNetwork type)
        {
            return new SocialNetworkInfo(type);
        }

        internal void Connect(Device device, ActionState state)
        {
            Device = device;
            Connect(state);
        }

        /// <summary>
        /// Only an executing action connects: the device's credentials are sent through the
        /// client's queue; Connected or ConnectionFailed tells the outcome.
        /// </summary>
        internal void Connect(ActionState state)
        {
            if (state != ActionState.Executing)
            {
                return;
            }
            Status = SessionStatus.Authenticating;
            SessionRequest request = new SessionRequest(m_client.GetRequestContext());
            request.AddCompletedHandler(OnConnectCompleted);
            m_client.GetQueue().Add(request);
        }

        private void OnConnectCompleted(object sender, RequestCompletedEventArgs e)
        {
            SessionRequest request = (SessionRequest) e.GetOperation();
            if (e.IsSuccess())
            {
                User = request.AuthenticatedUser;
                Status = SessionStatus.Authenticated;
                SecureDataStore.SaveSession(this);
                EventHandler<ConnectionEventArgs> connected = Connected;
                if (connected != null)
                {
                    connected(this, new ConnectionEventArgs(null));
                }
            }
            else
            {
                Status = SessionStatus.Expired;
                EventHandler<ConnectionEventArgs> failed = ConnectionFailed;
                if (failed != null)
                {
                    failed(this, new ConnectionEventArgs(request.Error));
                }
            }
        }
    }
}
