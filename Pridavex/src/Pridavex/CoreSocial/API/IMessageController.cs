/*
 * Declares a controller that builds and posts messages. Factory methods produce IMessageTarget and
 * IMessageReceiver values, which the CreateMessage overloads take as arguments, and a built
 * Message is handed to Post.
 */
using Pridavex.CoreSocial.API.Model;
using System;
namespace Pridavex.CoreSocial.API
{
	public interface IMessageController : IRequestController
	{
		event EventHandler<RequestControllerEventArgs<IMessageController>> MessagePosted;

		Message Message
		{
			get;
		}

		IMessageTarget CreateInvitationTarget();
		IMessageReceiver CreateEmailReceiver();
		IMessageReceiver CreateSocialNetworkReceiver(SocialNetwork socialNetwork);
		IMessageReceiver CreatePridavexUserReceiver();
		IMessageReceiver CreatePridavexSystemReceiver();

		Message CreateMessage();
		/// <summary>
		/// The params array lets callers list any number of User receivers, including none.
		/// </summary>
		Message CreateMessage(IMessageTarget target, string message, IMessageReceiver receiver, params User[] receivers);
		Message CreateMessage(IMessageTarget target, string message, SocialNetwork socialNetwork, User receiver, params User[] receivers);
		Message CreateMessage(IMessageTarget target, string message, SocialNetwork socialNetwork);
		/// <summary>
		/// These are convenience builders for email invitations, recommendations to users, and an
		/// abuse report about one user with a reason.
		/// </summary>
		Message CreateGameInvitationMessage(params string[] emails);
		Message CreateGameRecommendationMessage(string message, params User[] users);
		Message CreateGameRecommendationMessage(params User[] users);
		Message CreateUserAbuseReportMessage(string reason, User user);

		void Post(Message message);
	}
}
