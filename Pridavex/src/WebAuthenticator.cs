/*
 * Continues a web sign-in once the request-token call completes. It detaches its handlers and
 * stores an AuthenticationContext built from the response. Then it reads the access token key and
 * secret and sends the Delegate's browser to _authenticationUrl with the encoded key and the first
 * request value as query parameters. MakeSignature joins the upper-cased method, the encoded URL
 * and one encoded, key-sorted parameter string with '&'.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Pridavex.CoreSocial.API;

internal sealed partial class WebAuthenticator : ProviderCallbackToken
{
	private void OnRequestTokenReceived(Object sender, ResponseEventArgs e)
	{
		// Unsubscribing first keeps this handler and OnRequestFailed from being called again by
		// the same request handler.
		e.Handler.Completed -= OnRequestTokenReceived;
		e.Handler.Failed -= OnRequestFailed;
		this.SetRequestHandler(null);
		
		AuthenticationContext authenticationContext = new AuthenticationContext(e.Response, ReadConfiguration(e.Response), DefaultStatistics);
		this.SetAuthenticationContext(authenticationContext);
		// Without a Delegate the context is stored, but no keys are read and no navigation
		// happens.
		if (this.Delegate != null)
		{
			_accessTokenKey = authenticationContext.GetValue(Consts.AuthenticationAccessTokenKey);
			_accessTokenSecret = authenticationContext.GetValue(Consts.AuthenticationAccessTokenSecret);
			// Only whether each value arrived is logged, never the value itself.
			Log.WriteInfo("AccessTokenKey " + (string.IsNullOrEmpty(_accessTokenKey) ? "<none>" : "<received>"));
			Log.WriteInfo("AccessTokenSecret " + (string.IsNullOrEmpty(_accessTokenSecret) ? "<none>" : "<received>"));
			Dictionary<String, String> dict = new Dictionary<String, String>();
			dict.Add(Consts.AuthenticationAccessTokenKey, UrlEncoder.Encode(_accessTokenKey));
			dict.Add(StringResources.Get(268394157), UrlEncoder.Encode(_requestValues[0]));
			this.State = ConnectionState.Authenticating;
			this.Delegate.NavigateTo(MakeUri(_authenticationUrl, dict));
		}
	}

	private static String MakeSignature(String method, String url, Dictionary<String, String> parameters) 
	{
		if (String.IsNullOrEmpty(method))
		{
			throw new ArgumentNullException("method");
		}
		if (String.IsNullOrEmpty(url))
		{
			throw new ArgumentNullException("url");
		}
		// An empty parameter set is rejected the same way as a null one.
		if (parameters == null || parameters.Count == 0)
		{
			throw new ArgumentNullException("parameters");
		}
		StringBuilder resultBuilder = new StringBuilder();
		StringBuilder parametersBuilder = new StringBuilder();
		resultBuilder.Append(method.ToUpper());
		resultBuilder.Append('&');
		resultBuilder.Append(UrlEncoder.EncodeComponent(url));
		resultBuilder.Append('&');
		int index = 0;
		List<String> keyList = new List<String>(parameters.Keys);
		// Keys are sorted case-insensitively. Method "get" with {b=2, A=1} gives "GET&" + encoded
		// url + "&" + the encoding of "A=1&b=2", so the pairs are encoded twice in total.
		keyList.Sort(StringComparer.InvariantCultureIgnoreCase);
		foreach (String key in keyList)
		{
			if (index > 0)
			{
				parametersBuilder.Append('&');
			}
			parametersBuilder.Append(UrlEncoder.EncodeComponent(key));
			parametersBuilder.Append('=');
			parametersBuilder.Append(UrlEncoder.EncodeComponent(parameters[key]));		
			++index;
		}
		resultBuilder.Append(UrlEncoder.EncodeComponent(parametersBuilder.ToString()));
		Log.WriteInfo("Signature for Request  " + resultBuilder.ToString());
		return resultBuilder.ToString();
	}
}
