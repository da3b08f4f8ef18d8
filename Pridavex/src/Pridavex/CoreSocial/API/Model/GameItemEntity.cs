/*
 * Wraps a payload node as a game item tied to its game. CreateInstance turns a null node into null
 * instead of an item.
 */
using System.Globalization;

namespace Pridavex.CoreSocial.API.Model
{
    public sealed class GameItem : Entity
    {
        private GameItem(Game game, PaymentProviderContext node) : base(node)
        {
            Game = game;
        }

        public Game Game { get; private set; }

        internal static GameItem CreateInstance(Game game, PaymentProviderContext node)
        {
            return node == null ? null : new GameItem(game, node);
        }

        public bool HasIdenticalID(int identifier)
        {
            // The number is turned into invariant text, so 1234 becomes "1234", before the string
            // overload is called.
            return HasIdenticalID(identifier.ToString(CultureInfo.InvariantCulture));
        }
    }
}
