using Pridavex.CoreSocial.API.Model;
using System;
namespace Pridavex.CoreSocial.API
{
	/// <summary>
	/// Loads and synchronizes the whole set of achievements and awards of a game.
	/// </summary>
	public interface IAchievementsController : IRequestController, IRequestListController
	{
		event EventHandler<RequestControllerEventArgs<IAchievementsController>> AchievementsLoaded;
		event EventHandler<RequestControllerEventArgs<IAchievementsController>> AchievementsSynchronized;

		/// <summary>
		/// Return flat array of assigned achievements. Always returns a valid array 
		/// (which might be empty).
		/// </summary>
		Achievement[] Achievements
		{
			get;
		}

		Award[] Awards
		{
			get;
		}

		/// <summary>
		/// Number of achievements already reached, at most the length of Achievements.
		/// </summary>
		int AchievedCount
		{
			get;
		}

		/// <summary>
		/// Retrieve reference to Achievement object of a particular game. Can differ from 
		/// how Achievements are loaded!
		/// </summary>
		AwardList AwardList
		{
			get;
		}

		/// <summary>
		/// Set when loaded achievements came from a previous user's local data and still have to be
		/// synchronized.
		/// </summary>
		bool ShouldSynchronize
		{
			get;
		}

		/// <summary>
		/// Retrieve reference of awarded achievement object, or null in case the achievement
		/// is not available on the device yet.
		/// </summary>
		Achievement GetAchievement(string awardID);

		/// <summary>
		/// Load local achievements of current or last user. Ment to resemble a device
		/// before any network traffic is generated.
		/// </summary>
		void LoadLocalAchievements();
		/// <summary>
		/// Load achievements for current user. Falls back to local achievements of previous
		/// user (and flags achievements objects as ShouldSync = true).
		/// </summary>
		void LoadAchievements();
		/// <summary>
		/// Load achievements for a particular user.
		/// </summary>
		void LoadAchievements(User user);

		/// <summary>
		/// Synchronize with all stored achievements or trigger building of achievements. 
		/// Call this method only once.
		/// </summary>
		void Synchronize();
	}
}
