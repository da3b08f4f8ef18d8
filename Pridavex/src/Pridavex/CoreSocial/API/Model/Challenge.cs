/*
 * Challenge lifecycle states, with explicit values 0 to 9, and the open and history challenge
 * lists.
 */
namespace Pridavex.CoreSocial.API.Model
{
	#region Types
	
	public enum ChallengeState {
		Assigned = 0,
		Opened = 1,
		Done = 2,
		Completed = 3,
		Created = 4,
		Invited = 5,
		Accepted = 6,
		Rejected = 7,
		Cancelled = 8,
		Invalid = 9
	}

	public enum ChallengesList {
        Open,
		History,
	}
	
	#endregion
}
