/*
 * Reacts to connection progress reported by the social connector while a social network connect
 * runs. Authenticating and Authenticated only show or hide the browser. Cancelled, Failed and
 * Success end the attempt: each detaches this handler and clears the callback token before
 * reporting the outcome. On success it submits a SocialProviderConnectRequest, using the provider
 * token when one was returned and empty credentials otherwise. Each kind of request has its own
 * completion handler.
 */
using System;

using Pridavex.CoreSocial.API;
using Pridavex.CoreSocial.API.Model;

internal sealed partial class SocialProviderAuthenticator : RequestControllerBase, IRequestController, ISocialNetworkController
{
	private void OnConnectResult(object sender, ConnectResultEventArgs e)
	{
		switch (e.GetState())
		{
			case ConnectionState.Authenticating:
				Log.Debug(StringResources.Get(268387424));
				SetBrowserStatus(BrowserStatus.ShouldAppear);
				return;

			case ConnectionState.Authenticated:
				Log.Debug(StringResources.Get(268387456));
				SetBrowserStatus(BrowserStatus.ShouldDisappear);
				return;

			case ConnectionState.Cancelled:
				Log.Debug(StringResources.Get(268387489) + Session.GetSocialNetwork(e.GetProviderId()).Name + StringResources.Get(268379373));
				// A new delegate for the same method on the same instance compares equal to the
				// registered one, so it identifies this handler for removal.
				GetSocialConnector().RemoveConnectHandler(new EventHandler<ConnectResultEventArgs>(OnConnectResult));
				SetCallbackToken(null);
				SetError(new PridavexError(StringResources.Get(268387564), StatusCode.SocialProviderConnectCancelled));
				SetBrowserStatus(BrowserStatus.ShouldDisappear);
				RaiseRequestCancelled(new RequestControllerEventArgs<IRequestController>(this));
				return;

			// Unlike Cancelled, Failed leaves the browser status unchanged, logs the connector's
			// error and raises RequestFailed.
			case ConnectionState.Failed:
				Log.Debug(StringResources.Get(268388104) + Session.GetSocialNetwork(e.GetProviderId()).Name + StringResources.Get(268379373));
				Log.Debug(e.GetError());
				GetSocialConnector().RemoveConnectHandler(new EventHandler<ConnectResultEventArgs>(OnConnectResult));
				SetCallbackToken(null);
				SetError(new PridavexError(StringResources.Get(268388184), StatusCode.SocialProviderNotConnected));
				RaiseRequestFailed(new RequestControllerEventArgs<IRequestController>(this));
				return;

			case ConnectionState.Success:
				Log.Debug(StringResources.Get(268388220));
				GetSocialConnector().RemoveConnectHandler(new EventHandler<ConnectResultEventArgs>(OnConnectResult));
				SetCallbackToken(null);
				// A null or empty token takes the path below, which sends string.Empty for the
				// token, the secret and the provider user id.
				if (!string.IsNullOrEmpty(e.GetToken()))
				{
					Log.Debug(StringResources.Get(268388239) + Session.GetSocialNetwork(e.GetProviderId()).Name + StringResources.Get(268388280) + e);
					SocialProviderConnectRequest request = new SocialProviderConnectRequest(Client.Game, Session.Device, Session.User, e.GetProviderId(), e.GetToken(), e.GetTokenSecret(), e.GetProviderUserId(), Client.GetRequestContext());
					request.AddCompletedHandler(new EventHandler<RequestCompletedEventArgs>(OnConnectRequestCompleted));
					SubmitRequest(request);
					return;
				}
				Log.Debug(StringResources.Get(268388266) + Session.GetSocialNetwork(e.GetProviderId()).Name + StringResources.Get(268379373));
				SocialProviderConnectRequest emptyRequest = new SocialProviderConnectRequest(Client.Game, Session.Device, Session.User, e.GetProviderId(), string.Empty, string.Empty, string.Empty, Client.GetRequestContext());
				emptyRequest.AddCompletedHandler(new EventHandler<RequestCompletedEventArgs>(OnConnectWithoutCredentialsCompleted));
				SubmitRequest(emptyRequest);
				return;

			// Initialized and Started are intermediate states that need no action.
			case ConnectionState.Initialized:
			case ConnectionState.Started:
				return;

			default:
				// Any other value, such as an out-of-range cast to ConnectionState, throws rather
				// than being ignored.
				throw new InvalidOperationException(StringResources.Get(268388307));
		}
	}
}
