/*
 * Defines a web browser abstraction that navigates to URLs and reports navigation, plus a status
 * telling whether to show or hide it.
 */
using System;

namespace Pridavex.CoreSocial.API.Model
{
	#region IWebBrowser

    public interface IWebBrowser
	{

        event EventHandler<WebBrowserEventArgs> Navigated;
        void NavigateTo(string url);
        object Object { get; }
    }

    #endregion

    public enum BrowserStatus {
        ShouldAppear,
        ShouldDisappear
    }
}
