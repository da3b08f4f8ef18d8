/*
 * Calls PridavexHandler directly as the game does, against a TestServer, with a new game id per
 * test. Run queues the typed answers and initializes. Wait pumps DispatchEvents every 10 ms until
 * a handler has stored an answer. Play, Load and Update each subscribe handlers, start one job,
 * wait, and then unsubscribe.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Bouncy.Library;
using Xunit;

namespace Bouncy.Tests.Online
{
    // The SDK's event dispatcher is one for the process, so these run apart from other tests.
    [CollectionDefinition("Online", DisableParallelization = true)]
    public class OnlineCollection
    {
    }

    // The online jobs through PridavexHandler as the game calls them, against the server stand-in
    // on a free port. Each test is a new game id; a run's answers are what the player types at
    // its prompts (1 = Accept, 2 = Decline).
    [Collection("Online")]
    public class OnlineTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance per test, so each test has its own server, which Dispose
        /// stops.
        /// </summary>
        readonly TestServer online = new TestServer("test secret");

        public OnlineTests()
        {
            // Scores are formatted as plain integers with no minor score, so rows read as "rank
            // login score", for example "1 <login> 120".
            PridavexHandler.ScoreFormatter.MinorScoreType = MinorScoreFormat.None;
            PridavexHandler.ScoreFormatter.ScoreDataFormat = "{0:D}";
        }

        public void Dispose()
        {
            online.Dispose();
        }

        void Run(string answers)
        {
            Console.SetIn(new StringReader(answers));
            online.Initialize();
        }

        // Runs the queued events as the game loop does, until there is an answer.
        static T Wait<T>(Func<T> answer)
        {
            // Stops when the answer is no longer default(T): null for nullable and reference
            // types, false for bool. It gives up after 1000 tries, about ten seconds, and returns
            // whatever is set then.
            for (int i = 0; i < 1000 && Equals(answer(), default(T)); i++)
            {
                PridavexHandler.DispatchEvents();
                Thread.Sleep(10);
            }
            return answer();
        }

        static string Login { get { return PridavexHandler.slClient.Session.User.Login; } }

        // A run in which the player accepts the terms and scores in mode 0.
        string Play(int score)
        {
            Run("1\n");
            bool? submitted = null;
            PridavexHandler.UserScoreSubmitted done = result => submitted = result;
            PridavexHandler.OnScoreSubmittedResponse += done;
            // The same value is passed as both of SubmitScore's first two arguments, in mode 0.
            PridavexHandler.SubmitScore(score, score, 0);
            Wait(() => submitted);
            PridavexHandler.OnScoreSubmittedResponse -= done;
            Assert.True(submitted);
            return Login;
        }

        static (List<string> Rows, bool? Cancelled) Load(Action load)
        {
            List<string> rows = null;
            bool? cancelled = null;
            // On success rows is set and cancelled stays null. On failure only cancelled is set,
            // so the caller can tell which event fired.
            PridavexHandler.ScoresLoadSuccess success = scores => rows = scores.Select(s => s.Rank + " " + s.Username + " " + s.Score).ToList();
            PridavexHandler.ScoresLoadFailed failed = wasCancelled => cancelled = wasCancelled;
            PridavexHandler.OnScoresLoadSuccessResponse += success;
            PridavexHandler.OnScoresLoadFailResponse += failed;
            load();
            Wait(() => rows != null || cancelled != null);
            PridavexHandler.OnScoresLoadSuccessResponse -= success;
            PridavexHandler.OnScoresLoadFailResponse -= failed;
            return (rows, cancelled);
        }

        static (bool, string)? Update(string login, string email)
        {
            (bool, string)? answer = null;
            PridavexHandler.UserInformationChange changed = (result, message) => answer = (result, message);
            PridavexHandler.OnUserInformationChangeResponse += changed;
            PridavexHandler.UpdateLoginAndEmail(login, email);
            Wait(() => answer);
            PridavexHandler.OnUserInformationChangeResponse -= changed;
            return answer;
        }

        [Fact]
        public void AuthenticatesAfterTheTermsAreAcceptedAndKeepsThePlayerOnTheNextRun()
        {
            Run("1\n");
            PridavexHandler.Authenticate();
            Assert.True(Wait(PridavexHandler.IsSessionOpen));
            // The first player on this game id gets the login "Player1".
            Assert.Equal("Player1", Login);

            // No answers: a second terms prompt would be dismissed and the session stay closed.
            Run("");
            Assert.False(PridavexHandler.IsSessionOpen());
            PridavexHandler.Authenticate();
            Assert.True(Wait(PridavexHandler.IsSessionOpen));
            Assert.Equal("Player1", Login);
        }

        [Fact]
        public void DecliningTheTermsCancelsTheJob()
        {
            Run("2\n");
            // Declining the terms ends the leaderboard job with Cancelled true. The sleep and the
            // extra dispatch flush late events before checking that the session stayed closed.
            Assert.True(Load(() => PridavexHandler.LoadLeaderboard(0, false)).Cancelled);
            Thread.Sleep(300);
            PridavexHandler.DispatchEvents();
            Assert.False(PridavexHandler.IsSessionOpen());
        }

        [Fact]
        public void TwoPlayersScoresAreListedInRankOrder()
        {
            string first = Play(80);
            // A new install makes the second Play a different player.
            online.NewInstall();
            string second = Play(120);
            Assert.NotEqual(first, second);
            Assert.Equal(new[] { "1 " + second + " 120", "2 " + first + " 80" }, Load(() => PridavexHandler.LoadLeaderboard(0, false)).Rows);
            // Both values of LoadLeaderboard's second argument return the same two rows, highest
            // score first. Mode 1 has no scores.
            Assert.Equal(new[] { "1 " + second + " 120", "2 " + first + " 80" }, Load(() => PridavexHandler.LoadLeaderboard(0, true)).Rows);
            Assert.Empty(Load(() => PridavexHandler.LoadLeaderboard(1, false)).Rows);
        }

        [Fact]
        public void FindMeGivesThePlayersOwnRow()
        {
            Play(120);
            online.NewInstall();
            string me = Play(80);
            // FindMe returns only the player's own row, at rank 2 behind the score of 120.
            Assert.Equal(new[] { "2 " + me + " 80" }, Load(() => PridavexHandler.Leaderboard_FindMe(0, true)).Rows);
        }

        [Fact]
        public void UpdatesLoginAndEmailAndRefusesATakenLogin()
        {
            Run("1\n");
            PridavexHandler.Authenticate();
            PridavexHandler.LoadProfile();
            Assert.True(Wait(() => PridavexHandler.ProfileLoaded));
            Assert.Equal((true, ""), Update("Ace", "ace@example.org"));
            Assert.Equal("Ace", Login);
            Assert.Equal("ace@example.org", PridavexHandler.slClient.Session.User.Email);

            online.NewInstall();
            Run("1\n");
            // "ace" is refused as taken by "Ace", so the login check ignores case. An address
            // without a domain is refused too, and after both failures the login still starts with
            // "Player".
            Assert.Equal((false, "The login \"ace\" is already taken."), Update("ace", "b@example.org"));
            Assert.Equal((false, "\"b@\" is not a valid e-mail address."), Update("Bee", "b@"));
            Assert.StartsWith("Player", Login);
        }

        [Fact]
        public void ServerDownGivesTheLoadFailedEvent()
        {
            online.Server.Stop();
            Run("1\n");
            // With the server stopped the load fails with Cancelled false, which sets it apart
            // from a declined terms prompt.
            Assert.False(Load(() => PridavexHandler.LoadLeaderboard(0, false)).Cancelled);
        }
    }
}
