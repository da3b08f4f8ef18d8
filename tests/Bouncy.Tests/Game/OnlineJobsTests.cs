/*
 * Runs the leaderboard and profile screens against a TestServer. Play makes a new install, answers
 * 1 at the terms prompt and initializes, then Submit sends a score and pumps frames until the
 * submitted event fires, returning the login in use. Screen internals such as MenuControls,
 * showLoading and errorMessage are read through reflection. Each test instance redirects
 * Console.Out to its own writer and Dispose puts the original back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Bouncy.Game;
using Bouncy.Library;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input.Touch;
using Xunit;

namespace Bouncy.Tests
{
    // Leaderboard and profile through the game's screens, against the server stand-in on a free
    // port. Each test is a new game id: each new install is a first use (terms prompt).
    public class OnlineJobsTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance of the class for each test, so each test gets its own
        /// server, and Dispose stops it.
        /// </summary>
        readonly TestServer online = new TestServer("YOUR_PRIDAVEX_GAME_SECRET");
        readonly TextWriter stdout = Console.Out;
        readonly StringWriter shown = new StringWriter();

        public OnlineJobsTests()
        {
            Console.SetOut(shown);
        }

        public void Dispose()
        {
            Console.SetOut(stdout);
            online.Dispose();
        }

        /// <summary>
        /// Reads the captured text while holding the lock on Console.Out.
        /// </summary>
        string Shown { get { lock (Console.Out) return shown.ToString(); } }

        // A new install whose player accepts the terms and scores, as at game over; gives its login.
        string Play(int score, uint mode)
        {
            // NewInstall must come first so that Initialize registers a new player. The queued "1"
            // accepts that player's terms.
            online.NewInstall();
            Console.SetIn(new StringReader("1\n"));
            online.Initialize();
            return Submit(score, mode);
        }

        static string Submit(int score, uint mode)
        {
            bool done = false;
            // The handler stores the event's result. Gfx.Until pumps frames until the flag turns
            // true.
            PridavexHandler.UserScoreSubmitted submitted = result => done = result;
            PridavexHandler.OnScoreSubmittedResponse += submitted;
            PridavexHandler.SubmitScore(score, 0, mode);
            Gfx.Until(() => done);
            // Unsubscribing stops a later submission in the same test from setting this closure's
            // flag.
            PridavexHandler.OnScoreSubmittedResponse -= submitted;
            return BitGame.Username;
        }

        static GameScreen Top() { return Gfx.Screens.GetScreens().Last(); }

        const BindingFlags Hidden = BindingFlags.NonPublic | BindingFlags.Instance;

        static List<Control> Controls(MenuScreen screen)
        {
            // MenuControls is non-public on MenuScreen, which is why reflection and the Hidden
            // flags are needed.
            return (List<Control>)typeof(MenuScreen).GetProperty("MenuControls", Hidden).GetValue(screen);
        }

        // The main menu's score button.
        static MenuScreen Board()
        {
            Gfx.MainMenu();
            Gfx.Tap(296, 640);
            return (MenuScreen)Top();
        }

        // The rows of the leaderboard's panel, and the text drawn over it.
        static List<string> Rows(MenuScreen board)
        {
            // Control 5 is the rows panel. Each row's text controls are joined with spaces, giving
            // strings such as "1 <login> 25", that is rank, login and score.
            return ((Panel)Controls(board)[5]).Children.Cast<Panel>().Select(row => string.Join(" ", row.Children.Cast<TextControl>().Select(t => t.Text))).ToList();
        }

        static string Message(MenuScreen board)
        {
            Func<string, object> field = name => board.GetType().GetField(name, Hidden).GetValue(board);
            // showLoading takes priority. The result is "Loading..." while a request is pending,
            // and otherwise errorMessage, which is "" when there is no error.
            return (bool)field("showLoading") ? "Loading..." : (string)field("errorMessage");
        }

        // A tap whose frame ends the update: no answer can be dispatched before the check.
        static void Press(float x, float y)
        {
            // Each press takes a new id, with the press and the release in separate single frames.
            // A check right after Press therefore sees the screen before any server answer is
            // dispatched.
            int id = touchId++;
            Gfx.Host.Touch(id, TouchLocationState.Pressed, new Vector2(x, y));
            Gfx.Frames(1);
            Gfx.Host.Touch(id, TouchLocationState.Released, new Vector2(x, y));
            Gfx.Frames(1);
        }

        static int touchId = 1000;

        [Fact]
        public void LeaderboardLoadsEachTabAndSpanRankedAndAddsThePlayersOwnRow()
        {
            Gfx.Run(() =>
            {
                // Fifteen players score 11 to 25 in mode 0, and two play mode 1, scoring 7 and 2.
                // The last login then scores 5 in mode 0. That gives 16 rows in mode 0: rank 1 is
                // others[14] with 25, and "me" is last at 16 with 5.
                var others = Enumerable.Range(1, 15).Select(i => Play(10 + i, 0)).ToList();
                string arcade = Play(7, 1);
                string me = Play(2, 1);
                Submit(5, 0);
                var board = Board();
                Gfx.Until(() => Rows(board).Count == 16);
                Assert.Equal("1 " + others[14] + " 25", Rows(board)[0]);
                Assert.Equal("16 " + me + " 5", Rows(board)[15]);

                // The tab at (365, 90) switches to mode 1, which holds only two rows: the arcade
                // player's 7 above me with 2.
                Press(365, 90);
                Assert.Equal("Loading...", Message(board));
                Gfx.Until(() => Rows(board).Count == 2);
                Assert.Equal(new[] { "1 " + arcade + " 7", "2 " + me + " 2" }, Rows(board));

                // The button at (440, 140) changes the span and the heading to "All Time Best".
                // The same two rows come back and the message clears.
                Press(440, 140);
                Assert.Equal("Loading...", Message(board));
                Assert.Equal("All Time Best", ((TextControl)Controls(board)[4]).Text);
                Gfx.Until(() => Rows(board).Count == 2);
                Assert.Equal("", Message(board));
            });
        }

        [Fact]
        public void LeaderboardSaysNoScoreAvailableThenUnableToLoadWhenTheServerStops()
        {
            Gfx.Run(() =>
            {
                // The only score is in mode 1, so the board's first list, mode 0, is empty.
                Play(4, 1);
                var board = Board();
                Gfx.Until(() => Message(board) == "No score available");
                online.Server.Stop();
                Gfx.Tap(365, 90);
                // The failure text keeps its leading spaces and line break, and the rows panel is
                // left empty.
                Gfx.Until(() => Message(board) == "    We are unable" + Environment.NewLine + "to load leaderboard");
                Assert.Empty(Rows(board));

                // A closed leaderboard no longer gets the score answers.
                Gfx.Back();
                Gfx.Until(() => !Gfx.Screens.GetScreens().Contains(board));
                // Listeners returns the handlers subscribed to these two events. The board must
                // have left both once it was removed.
                Assert.DoesNotContain(board, Gfx.Listeners(typeof(PridavexHandler), "OnScoresLoadSuccessResponse", "OnScoresLoadFailResponse"));
            });
        }

        [Fact]
        public void ProfileShowsTheLoginAndSavesNewTextThenTheLeaderboardReloads()
        {
            Gfx.Run(() =>
            {
                string other = Play(9, 0);
                string me = Play(5, 0);
                var board = Board();
                Gfx.Until(() => Rows(board).Count == 2);

                // Keyboard and message box answers, in the order the prompts come.
                Console.SetIn(new StringReader("\n1\n" + other + "\n1\nAce\nace@example.org\n1\n"));
                Gfx.Tap(240, 690);
                // Collects the text boxes nested two panels deep: the login box first, then the
                // email box, which starts empty.
                var boxes = Controls((MenuScreen)Top()).OfType<Panel>().SelectMany(p => p.Children.OfType<Panel>().SelectMany(c => c.Children)).OfType<TextBox>().ToList();
                Assert.Equal(new[] { me, "" }, boxes.Select(b => b.Text));
                // Each tap on the login box opens the keyboard, which takes the next input line.
                // The first line is empty, so saving with an empty login gives "[No Information]",
                // and that prompt takes the "1".
                Gfx.Tap(240, 215);
                Gfx.Until(() => boxes[0].Text == "");
                Gfx.Tap(240, 480);
                Gfx.Until(() => Shown.Contains("[No Information]"));

                Gfx.Tap(240, 215);
                // The second keyboard answer is the other player's login, so saving is refused as
                // taken.
                Gfx.Until(() => boxes[0].Text == other);
                Gfx.Tap(240, 480);
                Gfx.Until(() => Shown.Contains("[Update Failed] We were unable to update your profile!" + Environment.NewLine + "The login \"" + other + "\" is already taken."));

                Gfx.Tap(240, 215);
                // Ace goes into the login box and the address into the email box. This save
                // succeeds, and back on the board, row 2 now shows Ace.
                Gfx.Tap(240, 365);
                Gfx.Until(() => boxes[1].Text == "ace@example.org");
                Gfx.Tap(240, 480);
                Gfx.Until(() => Shown.Contains("[Update Successful]"));
                Gfx.Back();
                Gfx.Until(() => Rows(board).Count == 2);
                Assert.Equal("2 Ace 5", Rows(board)[1]);

                // Saved again from a new profile screen: one answer, not one per screen opened.
                Gfx.Tap(240, 690);
                Gfx.Tap(240, 480);
                // No input is left for this save. Exactly two successes must appear, and the sleep
                // checks that no third one arrives late from the first profile screen.
                Gfx.Until(() => Shown.Split("[Update Successful]").Length == 3);
                Thread.Sleep(200);
                Assert.Equal(3, Shown.Split("[Update Successful]").Length);
            });
        }
    }
}
