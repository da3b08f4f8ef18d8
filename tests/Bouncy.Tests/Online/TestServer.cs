using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Bouncy.Library;
using PridavexServer;

namespace Bouncy.Tests
{
    /// <summary>
    /// One test's server stand-in on a free loopback port, with the SDK pointed at it, and a game
    /// id of the test's own, whose saved session and terms answer are gone after NewInstall.
    /// </summary>
    public sealed class TestServer : IDisposable
    {
        public readonly string GameId = Guid.NewGuid().ToString("N");
        public readonly Server Server;
        readonly string secret;

        public TestServer(string secret)
        {
            this.secret = secret;
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Server = Server.Start(port, secret);
            Environment.SetEnvironmentVariable("PRIDAVEX_SERVER_URL", "http://127.0.0.1:" + port + "/");
        }

        /// <summary>
        /// Starts the leaderboard over for this game, as BitGame does.
        /// </summary>
        public void Initialize()
        {
            PridavexHandler.Initialize("Pixel Bounce", GameId, secret, "CVH", new Version(1, 0));
        }

        public void NewInstall()
        {
            foreach (string file in Directory.GetFiles(Path.Combine(StorageProvider.Root, "Pridavex"), GameId + ".*"))
                File.Delete(file);
        }

        public void Dispose()
        {
            Server.Stop();
            NewInstall();
        }
    }
}
