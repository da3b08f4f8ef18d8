using Pridavex.CoreSocial.API.Model;

namespace Pridavex.CoreSocial.API
{
    /// <summary>
    /// Provides stake information.
    /// </summary>
    public interface IStakeProvider
    {
        /// <summary>
        /// Returns a collection of possible stakes for a challenge.
        /// </summary>
        /// <value>The stakes.</value>
        Money[] Stakes { get; }

        /// <summary>
        /// Get the currency of the stake.
        /// </summary>
        /// <value>The currency.</value>
        string Currency { get; }

		/// <summary>
		/// Creates a Money object that can be used as a stake.
		/// </summary>
		/// <param name="stake">The stake value.</param>
		Money CreateStake(double stake);
    }
}
