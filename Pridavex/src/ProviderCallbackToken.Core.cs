/*
 * Tracks the browser a provider sign-in runs in: assigning Delegate moves the Navigated
 * subscription from the old browser to the new one, and subclasses implement DidLoadUrl and store
 * their request handler and authentication context through the two protected setters.
 */
using System;
using Pridavex.CoreSocial.API.Model;

/// <summary>
/// Follows a provider's sign-in in a web browser: every page the browser loads goes to DidLoadUrl.
/// </summary>
internal abstract partial class ProviderCallbackToken
{
    private IWebBrowser m_delegate;
    private RequestHandlerBase m_requestHandler;
    private AuthenticationContext m_authenticationContext;

    public IWebBrowser Delegate
    {
        get { return m_delegate; }
        // Unsubscribing before the swap keeps a replaced browser from still calling
        // OnBrowserNavigated; assigning null just removes the subscription.
        set
        {
            if (m_delegate != null)
            {
                m_delegate.Navigated -= OnBrowserNavigated;
            }
            m_delegate = value;
            if (m_delegate != null)
            {
                m_delegate.Navigated += OnBrowserNavigated;
            }
        }
    }

    public ConnectionState State { get; protected set; }

    protected abstract void DidLoadUrl(WebBrowserEventArgs e);

    protected void SetRequestHandler(RequestHandlerBase handler) { m_requestHandler = handler; }
    protected void SetAuthenticationContext(AuthenticationContext context) { m_authenticationContext = context; }
}
