/*
 * Enumerations for score display formats and for the country, social and time scopes that filter
 * score search lists. Every member carries an explicit value, so reordering members never changes
 * their numbers. Each scope enum has None = 0, and 0 is the default of any enum type, so a scope
 * field that was never set reads as None. In ScoreSearchListTimeScope the values do not follow
 * span length: Hours24 is 4, after Days30 at 3. Comparing values therefore does not order scopes
 * by duration.
 */
namespace Pridavex.CoreSocial.API.Model
{
	/// <summary>
	/// Default (0) and ScoreOnly (1) are separate values even though both are documented as score
	/// only, so code that switches on the format must handle each one.
	/// </summary>
	public enum ScoreFormat {
		/// <summary>
		/// Score only.
		/// </summary>
		Default = 0,
		/// <summary>
		/// Score only.
		/// </summary>
		ScoreOnly = 1,
		/// <summary>
		/// Score, level and mode.
		/// </summary>
		LevelAndMode = 2,
		/// <summary>
		/// Score and level only.
		/// </summary>
		LevelOnly = 3,
		/// <summary>
		/// Score and mode only.
		/// </summary>
		ModeOnly = 4,
		/// <summary>
		/// Score and level.
		/// </summary>
		ScoreAndLevel = 5
	}

    /// <include file="Documentation.xml" path="Documentation/Pridavex.CoreSocial.API.Model/ScoreSearchListCountryScope/*" />
	public enum ScoreSearchListCountryScope
	{
		/// <include file="Documentation.xml" path="Documentation/Pridavex.CoreSocial.API.Model/ScoreSearchListCountryScope/None/*" />
		None        = 0,
		/// <include file="Documentation.xml" path="Documentation/Pridavex.CoreSocial.API.Model/ScoreSearchListCountryScope/Nationality/*" />
		Nationality = 1,
		/// <include file="Documentation.xml" path="Documentation/Pridavex.CoreSocial.API.Model/ScoreSearchListCountryScope/Region/*" />
		Region      = 2
	};

    /// <include file="Documentation.xml" path="Documentation/Pridavex.CoreSocial.API.Model/ScoreSearchListSocialScope/*" />
	public enum ScoreSearchListSocialScope
	{
		/// <include file="Documentation.xml" path="Documentation/Pridavex.CoreSocial.API.Model/ScoreSearchListSocialScope/None/*" />
		None    = 0,
		/// <include file="Documentation.xml" path="Documentation/Pridavex.CoreSocial.API.Model/ScoreSearchListSocialScope/Friends/*" />
		Friends = 1
	};

    /// <include file="Documentation.xml" path="Documentation/Pridavex.CoreSocial.API.Model/ScoreSearchListTimeScope/*" />
	public enum ScoreSearchListTimeScope
	{
		/// <include file="Documentation.xml" path="Documentation/Pridavex.CoreSocial.API.Model/ScoreSearchListTimeScope/None/*" />
		None    = 0,
		/// <include file="Documentation.xml" path="Documentation/Pridavex.CoreSocial.API.Model/ScoreSearchListTimeScope/Global/*" />
		Global  = 1,
		/// <include file="Documentation.xml" path="Documentation/Pridavex.CoreSocial.API.Model/ScoreSearchListTimeScope/Days7/*" />
		Days7   = 2,
		/// <include file="Documentation.xml" path="Documentation/Pridavex.CoreSocial.API.Model/ScoreSearchListTimeScope/Days30/*" />
		Days30  = 3,
		/// <include file="Documentation.xml" path="Documentation/Pridavex.CoreSocial.API.Model/ScoreSearchListTimeScope/Hours24/*" />
		Hours24 = 4
	};
}
