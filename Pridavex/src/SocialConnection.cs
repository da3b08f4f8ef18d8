/*
 * Types for the social sign-in flow: ConnectionState names its stages, ConnectResultEventArgs
 * carries the outcome and credentials of a finished attempt, SocialConnector reports every attempt
 * to its handlers, and AuthenticationContext answers key lookups for a provider response.
 */
using System;
using System.Collections.Generic;
using Pridavex.CoreSocial.API;
using Pridavex.CoreSocial.API.Model;

internal enum ConnectionState
{
    /// <summary>
    /// Of these, SocialConnector only ever reports Failed on this platform.
    /// </summary>
    Initialized,
    Started,
    Authenticating,
    Authenticated,
    Cancelled,
    Failed,
    Success
}

internal sealed class ConnectResultEventArgs : EventArgs
{
    private readonly ConnectionState m_state;
    private readonly SocialNetwork m_providerId;
    private readonly Exception m_error;
    /// <summary>
    /// Token, secret and provider user ID are null when the attempt failed, as SocialConnector's
    /// result shows.
    /// </summary>
    private readonly string m_token;
    private readonly string m_tokenSecret;
    private readonly string m_providerUserId;

    public ConnectResultEventArgs(ConnectionState state, SocialNetwork providerId, Exception error, string token, string tokenSecret, string providerUserId)
    {
        m_state = state;
        m_providerId = providerId;
        m_error = error;
        m_token = token;
        m_tokenSecret = tokenSecret;
        m_providerUserId = providerUserId;
    }

    public ConnectionState GetState() { return m_state; }
    public SocialNetwork GetProviderId() { return m_providerId; }
    public Exception GetError() { return m_error; }
    public string GetToken() { return m_token; }
    public string GetTokenSecret() { return m_tokenSecret; }
    public string GetProviderUserId() { return m_providerUserId; }
}

/// <summary>
/// Signs a user in to a social network. No provider exists on this platform, so every connect
/// ends as Failed.
/// </summary>
internal sealed class SocialConnector
{
    /// <summary>
    /// One multicast delegate: adding the same handler twice makes it run twice, and each removal
    /// takes off one copy.
    /// </summary>
    private EventHandler<ConnectResultEventArgs> m_handlers;

    public void AddConnectHandler(EventHandler<ConnectResultEventArgs> handler) { m_handlers += handler; }
    public void RemoveConnectHandler(EventHandler<ConnectResultEventArgs> handler) { m_handlers -= handler; }

    public void Connect(SocialNetwork network, IWebBrowser browser)
    {
        // The browser is not used; the handlers get a Failed state and a NotSupportedException
        // that names the network.
        EventDispatcher.Raise(m_handlers, this, new ConnectResultEventArgs(ConnectionState.Failed, network, new NotSupportedException("No " + network + " provider on this platform."), null, null, null));
    }
}

internal sealed class ConnectionEventArgs : EventArgs
{
    public ConnectionEventArgs(PridavexError error)
    {
        Error = error;
    }

    public PridavexError Error { get; private set; }
}

/// <summary>
/// What a provider's authentication answer holds: its configuration values, then the defaults.
/// </summary>
internal sealed class AuthenticationContext
{
    private readonly Dictionary<string, string> m_configuration;
    private readonly Dictionary<string, string> m_statistics;

    public AuthenticationContext(string response, Dictionary<string, string> configuration, Dictionary<string, string> statistics)
    {
        Response = response;
        m_configuration = configuration;
        m_statistics = statistics;
    }

    public string Response { get; private set; }

    public string GetValue(string key)
    {
        string value;
        // Configuration wins over statistics: if both hold a key, the configuration value is
        // returned; a key in neither, or null dictionaries, gives null.
        if (m_configuration != null && m_configuration.TryGetValue(key, out value))
        {
            return value;
        }
        return m_statistics != null && m_statistics.TryGetValue(key, out value) ? value : null;
    }
}
