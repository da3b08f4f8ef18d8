/*
 * Event-argument types that pass a controller, a session, or a social network with its browser
 * status to event handlers. The payment, download and request classes carry no data. Each value is
 * set once in the constructor and is read-only after that.
 */
using System;
using Pridavex.CoreSocial.API.Model;

namespace Pridavex.CoreSocial.API
{
    /// <summary>
    /// Generic so that one class serves every controller type; T has no constraint.
    /// </summary>
    public class RequestControllerEventArgs<T> : EventArgs
    {
        public RequestControllerEventArgs(T controller)
        {
            Controller = controller;
        }

        public T Controller { get; private set; }
    }

    public sealed class SessionEventArgs : EventArgs
    {
        public SessionEventArgs(Session session)
        {
            Session = session;
        }

        public Session Session { get; private set; }
    }

    public sealed class SocialNetworkBrowserEventArgs : EventArgs
    {
        public SocialNetworkBrowserEventArgs(SocialNetwork socialNetwork, BrowserStatus status)
        {
            SocialNetwork = socialNetwork;
            Status = status;
        }

        public SocialNetwork SocialNetwork { get; private set; }
        public BrowserStatus Status { get; private set; }
    }

    public sealed class PaymentBrowserEventArgs : EventArgs
    {
    }

    public sealed class GameItemDownloadedEventArgs : EventArgs
    {
    }

    public sealed class HttpRequest
    {
    }
}
