/*
 * Session authentication states: expired, authenticating and authenticated.
 */
namespace Pridavex.CoreSocial.API.Model
{
	#region Enums

	public enum SessionStatus {
		Expired,
		Authenticating,
		Authenticated
	}
	
	#endregion
}
