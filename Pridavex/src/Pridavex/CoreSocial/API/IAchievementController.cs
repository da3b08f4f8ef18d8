using Pridavex.CoreSocial.API.Model;
using System;
namespace Pridavex.CoreSocial.API
{
	/// <summary>
	/// Works on a single achievement of the current user, by object or by award id.
	/// </summary>
	public interface IAchievementController : IRequestController
	{
		/// <summary>
		/// Raised when a Submit request completes.
		/// </summary>
		event EventHandler<RequestControllerEventArgs<IAchievementController>> AchievementSubmitted;
		
		Achievement Achievement
		{
			get;
		}

		/// <summary>
		/// Get reference to Achievement object of a particular current user.
		/// </summary>
		/// <param name="awardID">Game-wide defined award id</param>
		Achievement GetAchievement(string awardID);

		/// <summary>
		/// Increment an existing achievement by the value set for the specific award in named game.
		/// </summary>
		/// <exception cref="PridavexException"><see cref="CoreSocial.API.ErrorCode.AchievementNotFound">Specified award not found in current game</see></exception>
		Achievement IncrementValue(Achievement achievement);
		/// <inheritdoc cref="IAchievementController.IncrementValue(Achievement)"/>
		Achievement IncrementValue(string awardID);

		/// <summary>
		/// Set the value for an existing achievement. Use with care as it opens the system potentially for cheaters!
		/// </summary>
		/// <exception cref="PridavexException"><see cref="CoreSocial.API.ErrorCode.AchievementNotFound">Specified award not found in current game</see></exception>
		Achievement SetValue(Achievement achievement, uint value);
		/// <inheritdoc cref="IAchievementController.SetValue(Achievement,uint)"/>
		Achievement SetValue(string awardID, uint value);

		/// <summary>
		/// Reset value of an (usual) achievable achievement to zero.
		/// </summary>
		/// <exception cref="PridavexException"><see cref="CoreSocial.API.ErrorCode.AchievementNotFound">Specified award not found in current game</see></exception>
		Achievement ResetValue(Achievement achievement);
		/// <summary>
		/// Same as ResetValue(Achievement), looked up by award id.
		/// </summary>
		Achievement ResetValue(string awardID);

		/// <summary>
		/// For award-types which usually achieve full value upon reaching a certain value, do mark the
		/// achievement as full unlocked	without altering its value. Make sure that the value set here
		/// is higher than the reach-value. 
		/// </summary>
		/// <exception cref="PridavexException"><see cref="CoreSocial.API.ErrorCode.AchievementNotFound">Specified award not found in current game</see></exception>
		Achievement SetAchieved(Achievement achievement);
		/// <inheritdoc cref="IAchievementController.SetAchieved(Achievement)"/>
		Achievement SetAchieved(string awardID);

		/// <summary>
		/// Explictly submit changes of a current and modified achievement object to the server.
		/// </summary>
		/// <exception cref="PridavexException"><see cref="CoreSocial.API.ErrorCode.AchievementNotFound">Specified award not found in current game</see></exception>
		void Submit(Achievement achievement);
		/// <inheritdoc cref="IAchievementController.Submit(Achievement)"/>
		void Submit(string awardID);

	}
}
