/*
 * Declares a controller that connects to a social network through an IWebBrowser, with the network
 * given either as an ISocialNetwork instance or as a SocialNetwork value.
 */
using Pridavex.CoreSocial.API.Model;
using System;
namespace Pridavex.CoreSocial.API
{

	public interface ISocialNetworkController : IRequestController
	{
		event EventHandler<RequestControllerEventArgs<ISocialNetworkController>> Connected;
		event EventHandler<RequestControllerEventArgs<ISocialNetworkController>> Disconnected;
		/// <summary>
		/// Browser status uses SocialNetworkBrowserEventArgs instead of RequestControllerEventArgs.
		/// </summary>
		event EventHandler<SocialNetworkBrowserEventArgs> BrowserStatusChanged;

		ISocialNetwork[] SupportedSocialNetworks { get; }
		SocialNetwork SocialNetwork { get; }

		void Connect(ISocialNetwork socialNetwork, IWebBrowser webBrowser);
		void Connect(SocialNetwork socialNetwork, IWebBrowser webBrowser);
	}
}
