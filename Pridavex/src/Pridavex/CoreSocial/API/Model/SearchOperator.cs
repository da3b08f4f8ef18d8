/*
 * Text match operators for searches, with fixed values: Prefix 0, Like 1, ExactMatch 2.
 */
using Pridavex.CoreSocial.API;

namespace Pridavex.CoreSocial.API.Model
{
public enum SearchOperator
{
	Prefix     = 0,
	Like       = 1,
	ExactMatch = 2
}
}
