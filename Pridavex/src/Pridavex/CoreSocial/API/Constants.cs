/*
 * Holds shared numeric limits for modes, levels, ranks, range length and results.
 */
namespace Pridavex.CoreSocial.API
{
	public static class Constants
	{
		/// <summary>
		/// This is 4294967295, which is above MaxMode (2147483647), so it lies outside that range.
		/// </summary>
		public const uint InvalidMode = uint.MaxValue;
		public const ulong InvalidRank = 0;
		public const uint DefaultRangeLength = 25;
		public const uint MaxMode = uint.MaxValue / 2;
		public const uint MaxLevel = uint.MaxValue / 2;
		public const double MaxResult = uint.MaxValue;
		public const double MinResult = int.MinValue;
	}
}
