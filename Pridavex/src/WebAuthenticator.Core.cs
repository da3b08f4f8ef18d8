using System;
using System.Collections.Generic;
using System.Text;
using Pridavex.CoreSocial.API;
using Pridavex.CoreSocial.API.Model;

/// <summary>
/// OAuth-style sign-in: the provider's request token answer leads the browser to the
/// authentication URL; the page it comes back to carries the access token.
/// </summary>
internal sealed partial class WebAuthenticator
{
    private static readonly Dictionary<string, string> DefaultStatistics = new Dictionary<string, string>();
    private readonly string _authenticationUrl;
    private readonly IList<string> _requestValues;
    private string _accessTokenKey;
    private string _accessTokenSecret;

    internal WebAuthenticator(string authenticationUrl, IList<string> requestValues)
    {
        _authenticationUrl = authenticationUrl;
        _requestValues = requestValues;
    }

    /// <summary>
    /// Reads "key=value&amp;..." (URL encoded) into a dictionary.
    /// </summary>
    private static Dictionary<string, string> ReadConfiguration(string response)
    {
        Dictionary<string, string> values = new Dictionary<string, string>();
        foreach (string pair in (response ?? string.Empty).Split(new char[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
        {
            int split = pair.IndexOf('=');
            string key = Uri.UnescapeDataString(split < 0 ? pair : pair.Substring(0, split));
            values[key] = split < 0 ? string.Empty : Uri.UnescapeDataString(pair.Substring(split + 1).Replace('+', ' '));
        }
        return values;
    }

    private void OnRequestFailed(object sender, ResponseEventArgs e)
    {
        e.Handler.Completed -= OnRequestTokenReceived;
        e.Handler.Failed -= OnRequestFailed;
        this.SetRequestHandler(null);
        Log.WriteInfo("Request token failed: " + e.Status + " " + e.StatusText);
        this.State = ConnectionState.Failed;
    }

    /// <summary>
    /// The values are already encoded.
    /// </summary>
    private static string MakeUri(string url, Dictionary<string, string> values)
    {
        StringBuilder uri = new StringBuilder(url);
        char separator = url.IndexOf('?') < 0 ? '?' : '&';
        foreach (KeyValuePair<string, string> value in values)
        {
            uri.Append(separator).Append(value.Key).Append('=').Append(value.Value);
            separator = '&';
        }
        return uri.ToString();
    }

    /// <summary>
    /// A page whose query carries the access token ends the sign-in as Authenticated.
    /// </summary>
    protected override void DidLoadUrl(WebBrowserEventArgs e)
    {
        Dictionary<string, string> values = ReadConfiguration(new Uri(e.Url).Query.TrimStart('?'));
        if (values.ContainsKey(Consts.AuthenticationAccessTokenKey))
        {
            _accessTokenKey = values[Consts.AuthenticationAccessTokenKey];
            this.State = ConnectionState.Authenticated;
        }
    }
}
