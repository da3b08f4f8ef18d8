/*
 * Drives social sign-in for the user: Connect records the network, subscribes OnConnectResult to
 * the SocialConnector and starts it, and on this platform the connector reports failure. The
 * completion handlers below turn a successful link request into Connected and a successful unlink
 * into Disconnected, while BrowserStatusChanged reports browser progress tagged with the current
 * network.
 */
using System;
using Pridavex.CoreSocial.API;
using Pridavex.CoreSocial.API.Model;

internal sealed partial class SocialProviderAuthenticator
{
    private readonly SocialConnector m_connector = new SocialConnector();
    private ProviderCallbackToken m_callbackToken;

    internal SocialProviderAuthenticator(PridavexClient client) : base(client)
    {
    }

    public event EventHandler<RequestControllerEventArgs<ISocialNetworkController>> Connected;
    public event EventHandler<RequestControllerEventArgs<ISocialNetworkController>> Disconnected;
    public event EventHandler<SocialNetworkBrowserEventArgs> BrowserStatusChanged;

    /// <summary>
    /// No social provider exists on this platform.
    /// </summary>
    public ISocialNetwork[] SupportedSocialNetworks { get { return new ISocialNetwork[0]; } }
    /// <summary>
    /// Set at the start of each Connect and used to tag BrowserStatusChanged events.
    /// </summary>
    public SocialNetwork SocialNetwork { get; private set; }

    public void Connect(ISocialNetwork socialNetwork, IWebBrowser webBrowser)
    {
        // Only the network's Type is used; the object itself is not kept.
        Connect(socialNetwork.Type, webBrowser);
    }

    public void Connect(SocialNetwork socialNetwork, IWebBrowser webBrowser)
    {
        SocialNetwork = socialNetwork;
        // Subscribing before the connector starts makes sure the handler is already attached when
        // the connector reports.
        m_connector.AddConnectHandler(new EventHandler<ConnectResultEventArgs>(OnConnectResult));
        m_connector.Connect(socialNetwork, webBrowser);
    }

    private SocialConnector GetSocialConnector() { return m_connector; }
    private void SetCallbackToken(ProviderCallbackToken token) { m_callbackToken = token; }

    private void SetBrowserStatus(BrowserStatus status)
    {
        EventDispatcher.Raise(BrowserStatusChanged, this, new SocialNetworkBrowserEventArgs(SocialNetwork, status));
    }

    /// <summary>
    /// A failed connect request is reported by the base controller; success raises Connected.
    /// </summary>
    private void OnConnectRequestCompleted(object sender, RequestCompletedEventArgs e)
    {
        if (e.IsSuccess())
        {
            EventDispatcher.Raise(Connected, this, new RequestControllerEventArgs<ISocialNetworkController>(this));
        }
    }

    /// <summary>
    /// Without credentials the request unlinks the network: success raises Disconnected.
    /// </summary>
    private void OnConnectWithoutCredentialsCompleted(object sender, RequestCompletedEventArgs e)
    {
        if (e.IsSuccess())
        {
            EventDispatcher.Raise(Disconnected, this, new RequestControllerEventArgs<ISocialNetworkController>(this));
        }
    }
}
