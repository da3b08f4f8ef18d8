/*
 * Shared test fixtures: a fixed user and game used by all the SDK tests, a processor that counts
 * sends and cancels, and a license guard whose acceptance is toggled by hand.
 */
using Pridavex.CoreSocial.API;
using Pridavex.CoreSocial.API.Model;

namespace Bouncy.Tests.Sdk
{
    using Game = Pridavex.CoreSocial.API.Model.Game;

    // Test doubles: a processor that only counts what it is asked to send and cancel, and a license guard.
    internal sealed class CountingProcessor : ILockProvider
    {
        /// <summary>
        /// Public fields let tests read the counts directly after Start or Cancel.
        /// </summary>
        public int Sent;
        public int Cancelled;
        /// <summary>
        /// No session is ever supplied.
        /// </summary>
        public Session Session { get { return null; } }
        public void Send(ServerRequest request) { Sent++; }
        public void Cancel() { Cancelled++; }
    }

    internal sealed class TestGuard : ILicenseGuard
    {
        public bool IsLicenseAccepted { get; private set; }
        public string URL { get { return "about:blank"; } }
        public void Accept() { IsLicenseAccepted = true; }
        public void Reject() { IsLicenseAccepted = false; }
    }

    internal static class SdkTestData
    {
        public static readonly User Me = new User(PaymentProviderContext.Parse("{\"id\":\"me\",\"login\":\"Me\"}"), true);
        /// <summary>
        /// The secret matters: TransportTests derives the crypto key from this game.
        /// </summary>
        public static readonly Game TestGame = new Game("game", "secret");
    }
}
