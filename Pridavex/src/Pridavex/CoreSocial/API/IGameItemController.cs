/*
 * Declares a controller for a single game item. It can load the item, optionally in a currency,
 * submit its ownership, request a download URL, and download or cancel the download. The resulting
 * state is exposed through GameItem, Currency, DownloadURL and IsDownloading.
 */
using Pridavex.CoreSocial.API.Model;
using System;
namespace Pridavex.CoreSocial.API
{
	public interface IGameItemController : IRequestController
	{
		event EventHandler<RequestControllerEventArgs<IGameItemController>> ItemLoaded;
		event EventHandler<RequestControllerEventArgs<IGameItemController>> ItemOwnershipSubmitted;
		event EventHandler<RequestControllerEventArgs<IGameItemController>> ItemDownloadUrlLoaded;
		/// <summary>
		/// Unlike the other events here, this one uses GameItemDownloadedEventArgs instead of
		/// RequestControllerEventArgs.
		/// </summary>
		event EventHandler<GameItemDownloadedEventArgs> ItemDownloaded;
		event EventHandler<RequestControllerEventArgs<IGameItemController>> ItemDownloadCancelled;

		GameItem GameItem
		{
			get;
		}

		string Currency
		{
			get;
		}

		string DownloadURL
		{
			get;
		}

		bool IsDownloading
		{
			get;
		}

		void LoadItem(GameItem item);
		void LoadItem(GameItem item, string currency);
		void SubmitOwnership(GameItem item);
		void RequestItemDownloadURL(GameItem item);
		void DownloadItem(GameItem item);
		void CancelItemDownload();
	}
}
