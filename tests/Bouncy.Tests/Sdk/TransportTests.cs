/*
 * Tests for DecryptingStreamReader, the HTTP exchange that decrypts replies, and for
 * SecureDataStore, which keeps a session on disk. One test runs a real HttpListener on a loopback
 * port and encrypts its answer with AES under the key derived from the test game. Another calls
 * the private ReadDecryptedText through reflection to feed it an unencrypted stream. The session
 * test writes to the real storage root under a fresh game id and deletes the file afterwards.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using Pridavex.CoreSocial.API.Model;
using Xunit;
using static Bouncy.Tests.Sdk.SdkTestData;

namespace Bouncy.Tests.Sdk
{
    using Game = Pridavex.CoreSocial.API.Model.Game;

    public class TransportTests
    {
        /// <summary>
        /// A new CryptoKeySource is built on every read, so the key always comes from the shared
        /// TestGame.
        /// </summary>
        private static byte[] Key { get { return new CryptoKeySource(TestGame).Key; } }

        [Fact]
        public void RefusesABadMethodAndASecondRequest()
        {
            DecryptingStreamReader reader = new DecryptingStreamReader("http://127.0.0.1:9/", null, Key);
            // An unsupported verb is refused before anything is sent.
            Assert.Throws<InvalidOperationException>(() => reader.Send("PATCH", "scores", string.Empty, false, null));
            reader.Send("GET", "scores", string.Empty, true, null);
            // A reader carries one exchange: a second Send on it throws, even with the same
            // arguments.
            Assert.Throws<InvalidOperationException>(() => reader.Send("GET", "scores", string.Empty, true, null));
            // Cancel ends the GET still waiting on that port so it does not outlive the test.
            reader.Cancel();
        }

        [Fact]
        public void ReadsBackAnAnswerEncryptedWithTheSameKey()
        {
            int port;
            // Binding to port 0 lets the OS pick a free port; the probe is then stopped so the
            // HttpListener can take that port.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            port = ((IPEndPoint) probe.LocalEndpoint).Port;
            probe.Stop();
            // Non-ASCII letters and escaped quotes check that decoding keeps the bytes as UTF-8
            // and that JSON unescaping survives the trip.
            string json = "{\"resource\":\"scores\",\"data\":{\"text\":\"\u00e9t\u00e9 \\\"quoted\\\"\"}}";
            string header = null;
            using (HttpListener listener = new HttpListener())
            {
                listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
                listener.Start();
                Thread server = new Thread(() =>
                {
                    // The server thread handles exactly one request and then ends.
                    HttpListenerContext context = listener.GetContext();
                    header = context.Request.Headers["X-Game-Id"];
                    byte[] body;
                    using (Aes aes = Aes.Create())
                    {
                        // The key is used as both AES key and IV with the Aes defaults, and the
                        // test expects the reader to turn this back into the original text.
                        body = aes.CreateEncryptor(Key, Key).TransformFinalBlock(Encoding.UTF8.GetBytes(json), 0, Encoding.UTF8.GetByteCount(json));
                    }
                    context.Response.ContentType = "application/json";
                    context.Response.ContentLength64 = body.Length;
                    context.Response.OutputStream.Write(body, 0, body.Length);
                    context.Response.Close();
                });
                server.Start();
                DecryptingStreamReader reader = new DecryptingStreamReader("http://127.0.0.1:" + port + "/", new Dictionary<string, string> { { "X-Game-Id", "game" } }, Key);
                string received = null;
                reader.Completed += (sender, e) => received = e.Response;
                reader.Send("GET", "scores", string.Empty, false, null);
                // Joining the server thread makes sure the header has been captured before it is
                // asserted.
                server.Join();
                Assert.Equal(json, received);
                Assert.Equal("game", header);
                Assert.Equal("\u00e9t\u00e9 \"quoted\"", PaymentProviderContext.Parse(received).GetValue("data").GetValue("text").StringValue());
            }
        }

        [Fact]
        public void AnAnswerThatIsNotEncryptedIsReadAsItIs()
        {
            DecryptingStreamReader reader = new DecryptingStreamReader("http://127.0.0.1:9/", null, Key);
            MethodInfo read = typeof(DecryptingStreamReader).GetMethod("ReadDecryptedText", BindingFlags.Instance | BindingFlags.NonPublic);
            using (MemoryStream plain = new MemoryStream(Encoding.UTF8.GetBytes("{\"resource\":\"scores\"}")))
            {
                // A length of -1 and a body that is plain JSON: the text comes back unchanged
                // instead of failing to decrypt.
                Assert.Equal("{\"resource\":\"scores\"}", read.Invoke(reader, new object[] { plain, -1L, Encoding.UTF8 }));
            }
        }

        [Fact]
        public void SecureDataStoreWritesAndReadsBackASession()
        {
            // A random game id gives each run its own session file.
            Game game = new Game(Guid.NewGuid().ToString("N"), "secret");
            string file = Path.Combine(StorageProvider.Root, "Pridavex", game.ID + "." + StringResources.Get(268396150));
            try
            {
                Session session = new Pridavex.CoreSocial.API.PridavexClient(game, new TestGuard(), null).Session;
                // A new game id has no stored session yet, so the device starts out invalid.
                Assert.False(session.Device.IsValid());
                session.Device = new Device(null, new PaymentProviderContext("pw"), 0, "test");
                session.User = new User(PaymentProviderContext.Parse("{\"id\":\"7\",\"login\":\"Bob\",\"email\":\"bob@example.org\"}"), true);
                SecureDataStore.SaveSession(session);
                // Reading the file as Latin1 shows the login is not stored as plain text.
                Assert.DoesNotContain("Bob", File.ReadAllText(file, Encoding.Latin1));

                Session restored = new Pridavex.CoreSocial.API.PridavexClient(game, new TestGuard(), null).Session;
                Assert.Equal("pw", restored.Device.Password);
                Assert.Equal("7", restored.User.ID);
                Assert.Equal("bob@example.org", restored.User.Email);
                // Device and user data are restored from disk, but the restored session is not
                // marked authenticated.
                Assert.False(restored.IsAuthenticated);

                // Same game id with another secret: the stored file cannot be used, so device and
                // user start empty.
                Session otherSecret = new Pridavex.CoreSocial.API.PridavexClient(new Game(game.ID, "other"), new TestGuard(), null).Session;
                Assert.False(otherSecret.Device.IsValid());
                Assert.Null(otherSecret.User);
            }
            finally
            {
                // Deletes the file even when an assertion fails, since it sits under the real
                // storage root.
                File.Delete(file);
            }
        }
    }
}
