namespace Pridavex.CoreSocial.API.Model
{
	/// <summary>
	/// Tag search operator.
	/// </summary>
	public enum TagSearchOperator
	{
		/// <summary>
		/// Search operator "requires all".
		/// </summary>
		RequiresAll = 0,
		/// <summary>
		/// Search operator "requires one or more".
		/// </summary>
		RequiresOneOrMore = 1
	}

}
