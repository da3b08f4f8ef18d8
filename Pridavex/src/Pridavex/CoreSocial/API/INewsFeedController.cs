/*
 * Declares a list controller that loads news items and marks single items as read or unread, with
 * each mark call returning a bool.
 */
using Pridavex.CoreSocial.API.Model;
using System;
namespace Pridavex.CoreSocial.API
{
	public interface INewsFeedController : IRequestController, IRequestListController
	{
		event EventHandler<RequestControllerEventArgs<INewsFeedController>> NewsLoaded;

		NewsFeedItem[] NewsItems { get; }

		void LoadNews();
		bool MarkAsRead(NewsFeedItem item);
		bool MarkAsUnread(NewsFeedItem item);
	}
}
