/*
 * Exposes the cached score search lists and four named ones, and builds new lists from a time
 * scope, optionally with country and social scopes.
 */
using Pridavex.CoreSocial.API.Model;
namespace Pridavex.CoreSocial.API
{
	public interface IScoreSearchListProvider
	{
		/// <summary>
		/// Publically known (cached) ScoreSearchLists
		/// </summary>
		ScoreSearchList[] ScoreSearchLists
		{
			get;
		}
		ScoreSearchList GlobalSearchList
		{
			get;
		}
		ScoreSearchList Last24hTimeSearchList
		{
			get;
		}
		ScoreSearchList FriendsSearchList
		{
			get;
		}
		ScoreSearchList NationalitySearchList
		{
			get;
		}

		/// <summary>
		/// The short form sets only the time scope, while the full form needs all three scopes
		/// together.
		/// </summary>
		ScoreSearchList CreateScoreSearchList(ScoreSearchListTimeScope timeScope);
		ScoreSearchList CreateScoreSearchList(ScoreSearchListTimeScope timeScope, ScoreSearchListCountryScope countryScope, ScoreSearchListSocialScope socialScope);
	}
}
