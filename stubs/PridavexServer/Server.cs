// Stand-in for the online leaderboard service the SDK (Pridavex) talks to: an HTTP server on
// 127.0.0.1 keeping devices, players and scores in memory, answering in the SDK's wire format
// (a JSON envelope, AES encrypted with the key made from the game secret).
// Usage: PridavexServer <game secret> [port, default 8642]
// A device that registers again gets a new password and, on sign-in, a new player; a device it
// has never seen (e.g. after a restart) is taken with the password it brings.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using System.Threading;

namespace PridavexServer
{
    /// <summary>
    /// Start hashes the secret with SHA-256, keeps the first 16 bytes as the AES key, and serves
    /// requests on a background thread until Stop closes the listener. Run passes each request to
    /// Answer, which returns the terms page as plain text; any other request has its JSON body
    /// parsed, gets a status envelope built by Handle, and is answered encrypted. Handle identifies
    /// the caller from the device headers, then routes to registration, sign-in, score lists, user
    /// reads, user changes (Update) and score posts. The devices, players and scores collections
    /// hold all state, and one listener thread handles requests one at a time.
    /// </summary>
    public sealed class Server
    {
        // The SDK's ErrorCode values.
        const int ParamMissing = 2, ParamValueNotAllowed = 4, InvalidUserOrPassword = 11, UserNotFound = 30, UserInvalidArguments = 31, ScoreListNotSupported = 71;

        sealed class Entry
        {
            public JsonObject Score, Player;
            public string Game;
            public DateTime Time;
            public double Get(string key) { return Score[key] == null ? 0 : Score[key].GetValue<double>(); }
        }

        readonly HttpListener listener = new HttpListener();
        readonly byte[] key = new byte[16];
        readonly Dictionary<string, string> devices = new Dictionary<string, string>();
        readonly Dictionary<string, JsonObject> players = new Dictionary<string, JsonObject>();
        readonly List<Entry> scores = new List<Entry>();

        public static void Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("Usage: PridavexServer <game secret> [port]");
                Environment.Exit(2);
            }
            int port = args.Length > 1 ? int.Parse(args[1]) : 8642;
            Start(port, args[0]);
            Console.WriteLine("Leaderboard stand-in on http://127.0.0.1:" + port + "/");
            Thread.Sleep(Timeout.Infinite);
        }

        public static Server Start(int port, string secret)
        {
            Server server = new Server();
            Array.Copy(SHA256.HashData(Encoding.UTF8.GetBytes(secret)), server.key, server.key.Length);
            server.listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            server.listener.Start();
            Thread thread = new Thread(server.Run);
            thread.IsBackground = true;
            thread.Start();
            return server;
        }

        public void Stop()
        {
            listener.Close();
        }

        void Run()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                try
                {
                    Answer(context.Request, context.Response);
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine(e);
                    context.Response.Abort();
                }
            }
        }

        void Answer(HttpListenerRequest request, HttpListenerResponse response)
        {
            string resource = request.Url.AbsolutePath.Trim('/');
            string route = request.HttpMethod + " " + resource;
            byte[] data;
            if (route == "GET terms")
            {
                response.ContentType = "text/plain; charset=utf-8";
                data = Encoding.UTF8.GetBytes("Terms of use: this server keeps your device, login, e-mail address and scores in memory until it stops, and shows logins and scores to every player.\n");
            }
            else
            {
                string body = new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd();
                JsonObject envelope = Handle(route, request, body.Length > 0 ? JsonNode.Parse(body).AsObject() : new JsonObject());
                envelope["resource"] = resource;
                response.StatusCode = (int)envelope["status"];
                response.ContentType = "application/json";
                byte[] plain = Encoding.UTF8.GetBytes(envelope.ToJsonString());
                using (Aes aes = Aes.Create())
                    data = aes.CreateEncryptor(key, key).TransformFinalBlock(plain, 0, plain.Length);
            }
            Console.WriteLine(route + " -> " + response.StatusCode);
            response.ContentLength64 = data.Length;
            response.OutputStream.Write(data, 0, data.Length);
            response.Close();
        }

        JsonObject Handle(string route, HttpListenerRequest request, JsonObject input)
        {
            string device = request.Headers["X-Device-Id"], password = request.Headers["X-Device-Password"], known;
            JsonObject caller = null;
            if (device != null && password != null && devices.TryGetValue(device, out known) && known == password)
                players.TryGetValue(device + "/" + password, out caller);
            if (route == "POST device" || route == "POST session")
            {
                device = (string)input["device"]?["uniqueId"];
                password = route == "POST device" ? Guid.NewGuid().ToString("N") : (string)input["device"]?["password"];
                if (device == null || password == null)
                    return Error(400, "A device needs its unique id and password.", ParamMissing);
                if (route == "POST session" && devices.TryGetValue(device, out known) && known != password)
                    return Error(401, "Unknown device or wrong password.", InvalidUserOrPassword);
                devices[device] = password;
                if (route == "POST device")
                    return Ok(new JsonObject { ["password"] = password });
                if (!players.TryGetValue(device + "/" + password, out caller))
                    players[device + "/" + password] = caller = new JsonObject { ["id"] = (players.Count + 1).ToString(), ["login"] = FreeLogins("Player").First() };
                return Ok(new JsonObject { ["user"] = caller.DeepClone() });
            }
            if (route == "GET scores")
                return Page(request, caller);
            if (caller == null)
                return Error(401, "Sign in first.", InvalidUserOrPassword);
            if (route == "GET user")
            {
                string id = request.QueryString["user"] ?? (string)caller["id"];
                JsonObject user = players.Values.FirstOrDefault(p => (string)p["id"] == id);
                if (user == null)
                    return Error(404, "There is no user " + id + ".", UserNotFound);
                JsonObject view = user.DeepClone().AsObject();
                if (user != caller || request.QueryString["scope"] != "Detailed")
                    view.Remove("email");
                return Ok(new JsonObject { ["user"] = view });
            }
            if (route == "PUT user")
                return Update(caller, input["user"] as JsonObject);
            if (route == "POST score")
            {
                JsonObject score = input["score"] as JsonObject;
                if (score == null)
                    return Error(400, "A score is missing.", ParamMissing);
                Entry entry = new Entry { Score = score.DeepClone().AsObject(), Player = caller, Game = (string)input["game"] ?? request.Headers["X-Game-Id"], Time = DateTime.UtcNow };
                entry.Score["id"] = (scores.Count + 1).ToString();
                scores.Add(entry);
                return Ok(new JsonObject { ["score"] = ScoreNode(entry) });
            }
            return Error(404, "There is no " + route + ".", ParamValueNotAllowed);
        }

        JsonObject Update(JsonObject caller, JsonObject changes)
        {
            if (changes == null)
                return Error(400, "The user's changes are missing.", ParamMissing);
            if (changes["id"] != null && (string)changes["id"] != (string)caller["id"])
                return Error(403, "Only your own user can be changed.", UserInvalidArguments);
            string login = (string)changes["login"], email = (string)changes["email"];
            if (login != null && (login.Trim().Length == 0 || players.Values.Any(p => p != caller && string.Equals((string)p["login"], login, StringComparison.OrdinalIgnoreCase))))
            {
                JsonObject proposed = new JsonObject { ["proposedLogins"] = new JsonArray(FreeLogins(login.Trim()).Take(3).Select(l => (JsonNode)l).ToArray()) };
                return Error(409, login.Trim().Length == 0 ? "A login cannot be empty." : "The login \"" + login + "\" is already taken.", UserInvalidArguments, proposed);
            }
            if (email != null && !Regex.IsMatch(email, @"^[^@\s]+@[^@\s]+\.[^@\s]+$"))
                return Error(422, "\"" + email + "\" is not a valid e-mail address.", UserInvalidArguments);
            foreach (KeyValuePair<string, JsonNode> change in changes)
            {
                if (change.Key != "id" && change.Key != "deviceId")
                    caller[change.Key] = change.Value == null ? null : change.Value.DeepClone();
            }
            return Ok(new JsonObject { ["user"] = caller.DeepClone() });
        }

        /// <summary>
        /// Each player's best score of the game, mode and time span, best first (a tie goes to
        /// the higher minor result, then the earlier score); with "user", the page around that
        /// player's best.
        /// </summary>
        JsonObject Page(HttpListenerRequest request, JsonObject caller)
        {
            var query = request.QueryString;
            if (query["country"] != "None" || query["social"] != "None")
                return Error(404, "Only the lists of all players are kept.", ScoreListNotSupported);
            int days = query["time"] == "Hours24" ? 1 : query["time"] == "Days7" ? 7 : query["time"] == "Days30" ? 30 : 0;
            DateTime since = days == 0 ? DateTime.MinValue : DateTime.UtcNow.AddDays(-days);
            List<Entry> ranked = scores
                .Where(e => e.Game == request.Headers["X-Game-Id"] && e.Get("mode").ToString() == query["mode"] && e.Time >= since)
                .OrderByDescending(e => e.Get("result")).ThenByDescending(e => e.Get("minorResult")).ThenBy(e => e.Time)
                .GroupBy(e => e.Player).Select(g => g.First()).ToList();
            int offset = int.Parse(query["offset"] ?? "0"), length = int.Parse(query["length"] ?? "0");
            if (query["user"] != null)
            {
                int at = ranked.FindIndex(e => (string)e.Player["id"] == query["user"]);
                offset = Math.Max(0, at - (length - 1) / 2);
                length = at < 0 ? 0 : length;
            }
            JsonObject metadata = new JsonObject { ["offset"] = offset, ["total"] = ranked.Count };
            int mine = ranked.FindIndex(e => e.Player == caller);
            if (mine >= 0)
            {
                JsonObject myScore = ScoreNode(ranked[mine]);
                myScore["rank"] = mine + 1;
                metadata["myScore"] = myScore;
            }
            JsonArray page = new JsonArray(ranked.Skip(offset).Take(length).Select(e => (JsonNode)new JsonObject { ["score"] = ScoreNode(e) }).ToArray());
            return Ok(new JsonObject { ["scores"] = page }, metadata);
        }

        static JsonObject ScoreNode(Entry entry)
        {
            JsonObject node = entry.Score.DeepClone().AsObject();
            node["user"] = new JsonObject { ["id"] = entry.Player["id"].DeepClone(), ["login"] = entry.Player["login"].DeepClone() };
            return node;
        }

        IEnumerable<string> FreeLogins(string login)
        {
            return Enumerable.Range(1, int.MaxValue - 1).Select(n => login + n).Where(l => !players.Values.Any(p => string.Equals((string)p["login"], l, StringComparison.OrdinalIgnoreCase)));
        }

        static JsonObject Ok(JsonObject data, JsonObject metadata = null)
        {
            JsonObject envelope = new JsonObject { ["status"] = 200, ["data"] = data };
            if (metadata != null)
                envelope["metadata"] = metadata;
            return envelope;
        }

        static JsonObject Error(int status, string message, int code, JsonObject data = null)
        {
            JsonObject envelope = new JsonObject { ["status"] = status, ["error"] = new JsonObject { ["message"] = message, ["code"] = code } };
            if (data != null)
                envelope["data"] = data;
            return envelope;
        }
    }
}
