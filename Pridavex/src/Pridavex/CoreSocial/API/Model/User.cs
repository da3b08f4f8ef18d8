/*
 * User enumerations: account state, search by login or email, profile image source, and how much
 * of a user to load.
 */
namespace Pridavex.CoreSocial.API.Model
{
	#region Enums

	public enum UserState {
		Unknown,
		Active,
		Passive,
		Anonymous,
		Pending,
		Suspended
	}

    public enum UserSearchType
    {
        ByLogin = 0,
        ByEmail = 1
    }

    public enum UserImageSource
    {
        None,
        Pridavex,
        Twitter,
        Facebook
    }

	public enum UserLoadScope
	{
        Minimal,
        Detailed,
        ContextOnly
	}

	#endregion
}
