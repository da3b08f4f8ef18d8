/*
 * Selects which games list to load: every game, the user's games, friends on the same device, or
 * featured, popular and new games for the device.
 */
namespace Pridavex.CoreSocial.API.Model
{
    public enum GamesList {
        /// <summary>
        /// No member has an explicit value, so they number in order from All (0) to NewForMyDevice
        /// (5).
        /// </summary>
        All,
        /// <summary>
        /// The user games list.
        /// </summary>
        UserGames,
        /// <summary>
        /// The friends with the same device list. Requires a user with existing friends in the session.
        /// </summary>
        FriendsWithTheSameDevice,
        /// <summary>
        /// The featured for my device list.
        /// </summary>
        FeaturedForMyDevice,
        /// <summary>
        /// The popular for my device list.
        /// </summary>
        PopularForMyDevice,
        /// <summary>
        /// The new for my device list.
        /// </summary>
        NewForMyDevice,
    };
}
