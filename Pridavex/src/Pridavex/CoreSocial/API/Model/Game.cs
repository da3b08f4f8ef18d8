namespace Pridavex.CoreSocial.API.Model
{
    /// <summary>
    /// The game as the server knows it: its ID and the secret its answers are encrypted with.
    /// </summary>
    public sealed class Game : Entity
    {
        public Game(string identifier, string secret) : base(identifier)
        {
            Secret = secret;
        }

        internal string Secret { get; private set; }
    }
}
