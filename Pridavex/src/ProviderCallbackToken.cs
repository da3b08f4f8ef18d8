/*
 * Forwards browser navigation events to DidLoadUrl only when they come from this token's own
 * Delegate and carry a URL.
 */
using System;
using Pridavex.CoreSocial.API.Model;

internal abstract partial class ProviderCallbackToken
{
	protected void OnBrowserNavigated(Object sender, WebBrowserEventArgs e)
	{
		if (this.Delegate != null && sender == this.Delegate && e != null && e.Url != null)
		{
			Log.WriteInfo(string.Concat("Received URL form browser: ", e.Url, StringResources.Get(268381594)));
			DidLoadUrl(e);
		}
	}
}
