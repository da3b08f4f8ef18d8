/*
 * Declares the base contract the controllers share, plus two layered extensions. List controllers
 * add Game, User, Range and ExpectedLength, and pageable ones add previous and next ranges with
 * their loaders. Each controller carries a Session, a client, an Error, a processing flag and a
 * settable Tag object.
 */
using Pridavex.CoreSocial.API.Model;
using System;
namespace Pridavex.CoreSocial.API
{
	public interface IRequestController
	{
		/// <summary>
		/// These four events are typed with IRequestController, so their handlers receive the base
		/// interface and not the derived controller.
		/// </summary>
		event EventHandler<RequestControllerEventArgs<IRequestController>> RequestCancelled;
		event EventHandler<RequestControllerEventArgs<IRequestController>> RequestFailed;
		event EventHandler<RequestControllerEventArgs<IRequestController>> RequestEnqueued;
		event EventHandler<RequestControllerEventArgs<IRequestController>> ResponseReceived;

		Session Session
		{
			get;
		}
		PridavexClient Client
		{
			get;
		}
		object Tag { get; set; }

		bool IsProcessing
		{
			get;
		}
		PridavexError Error
		{
			get;
		}

		void Cancel();
	}
	/// <summary>
	/// Common features for all game-related and limitable Controllers (Scores, GameItems, Games, Challenges, ...)
	/// </summary>
	public interface IRequestListController : IRequestController
	{
		Game Game
		{
			get;
		}
		User User
		{
			get;
		}
		Range Range
		{
			get;
		}
		uint ExpectedLength { get; }

	}

	public interface IRequestPageableListController : IRequestController, IRequestListController
	{
		bool HasPreviousRange { get; }
		Range PreviousRange { get; }
		bool HasNextRange { get; }
		Range NextRange { get; }

		void LoadNextRange();
		void LoadPreviousRange();
	}
}
