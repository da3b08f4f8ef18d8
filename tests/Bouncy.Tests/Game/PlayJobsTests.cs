/*
 * Plays the game through its screens. Play picks a mode from the menu (y 260 gives classic, 500
 * gives arcade), Fly taps like a player until a score is reached, Wall places the hero next to the
 * right wall through GeneratePlayCache and RestoreData, and Focus calls MonoGame's protected
 * activation handlers. The constructor records HiScore and CamoHiScore, and Dispose writes them
 * back and resets the console. Answers queued on standard input are read by the prompts that
 * appear at game over.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Threading;
using Bouncy.Engine;
using Bouncy.Game;
using Bouncy.Host;
using Bouncy.Library;
using Bouncy.ParticleEngine;
using Microsoft.Phone.Shell;
using Xunit;
using AppContext = Bouncy.Game.AppContext;

namespace Bouncy.Tests
{
    // Play jobs through BitGame's screens. Scores go to each test's own server stand-in and game id;
    // the saved best scores are put back afterwards.
    public class PlayJobsTests : IDisposable
    {
        readonly TestServer online = new TestServer("YOUR_PRIDAVEX_GAME_SECRET");
        readonly StringWriter output = new StringWriter();
        readonly TextWriter stdout = Console.Out;
        readonly int[] best;

        public PlayJobsTests()
        {
            online.Initialize();
            // Gfx.Run returns the lambda's value, so the best scores are read inside the game run.
            best = Gfx.Run(() => new[] { AppContext.GameData.HiScore, AppContext.GameData.CamoHiScore });
            Console.SetOut(output);
        }

        public void Dispose()
        {
            Console.SetOut(stdout);
            // An empty reader leaves no stale answers for the next test's prompts.
            Console.SetIn(new StringReader(""));
            online.Dispose();
            Gfx.Run(() => { (AppContext.GameData.HiScore, AppContext.GameData.CamoHiScore) = (best[0], best[1]); AppContext.Save(); });
        }

        static GameStatus Status => AppContext.PlayData.CurrentGameStatus;
        static string Top => Gfx.Names().Last();

        static GameplayScreen Play(float modeY)
        {
            Gfx.MainMenu();
            // The Play button at (240, 460) opens mode select. The 60 frames let it appear before
            // the mode at modeY is tapped.
            Gfx.Tap(240, 460);
            Gfx.Frames(60);
            Gfx.Tap(240, modeY);
            Gfx.Frames(100);
            return Gfx.Screens.GetScreens().OfType<GameplayScreen>().Last();
        }

        // A player's taps: one whenever the hero falls below a height clear of the spikes ahead.
        static void Fly(GameplayScreen game, int score)
        {
            // The 5000-step cap ends a run that never reaches the score, and the Assert then
            // fails.
            for (int i = 0; i < 5000 && AppContext.PlayData.Score < score; i++)
            {
                var cache = game.GeneratePlayCache();
                // Only the visible spikes on the wall the hero is heading to count: the right wall
                // when VelocityX is positive, otherwise the left.
                var spikes = (cache.BitMe.VelocityX > 0 ? cache.RSpikes : cache.LSpikes).Where(s => !s.Hidden).ToList();
                // Tries heights 180 to 640 in steps of 10. A height t is clear when the band from
                // t - 79 to t + 23 lies wholly above a spike (t + 23 < Y) or wholly below its
                // 50-pixel body, for every spike. The clear height nearest the hero wins. First
                // throws if no height is clear.
                float target = Enumerable.Range(18, 47).Select(t => t * 10f).Where(t => spikes.All(s => t + 23 < s.Y || t - 79 > s.Y + 50))
                    .OrderBy(t => Math.Abs(t - cache.BitMe.Y)).First();
                // Y grows downward, so this taps only when the hero is below the target and still
                // falling; otherwise it lets one frame pass.
                if (cache.BitMe.Y > target && cache.BitMe.VelocityY > 0) Gfx.Tap(240, 400); else Gfx.Frames(1);
            }
            Assert.Equal(score, AppContext.PlayData.Score);
        }

        // The hero just short of the right wall, no spike there, score - 1 points made.
        static void Wall(GameplayScreen game, int score)
        {
            var cache = game.GeneratePlayCache();
            // One point short, so touching the wall brings the score up to the wanted value.
            cache.Score = score - 1;
            (cache.BitMe.X, cache.BitMe.Y, cache.BitMe.Gravity, cache.BitMe.Direction) = (458, 400, 0.07f, MoveDirection.Left);
            // Hiding the right spikes makes the wall contact score a point instead of killing the
            // hero. Five frames are enough for the contact.
            cache.RSpikes.ForEach(s => s.Hidden = true);
            game.RestoreData(cache);
            Gfx.Frames(5);
        }

        // The window losing or getting back the focus, as MonoGame reports it.
        static void Focus(bool on) => typeof(Microsoft.Xna.Framework.Game).GetMethod(on ? "OnActivated" : "OnDeactivated",
            BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Gfx.Game, new object[] { Gfx.Game, EventArgs.Empty });

        static void WaitSubmitted()
        {
            // Waits up to 500 frames with a 10 ms sleep each, about five seconds, for the server
            // to confirm the score.
            for (int i = 0; i < 500 && !AppContext.PlayData.ScoreSubmitted; i++, Thread.Sleep(10))
                Gfx.Frames(1);
            Assert.True(AppContext.PlayData.ScoreSubmitted);
        }

        [Fact]
        public void ClassicWaitsForATapThenScoresAtEachWallUntilTheHeroDies() => Gfx.Run(() =>
        {
            var game = Play(260);
            var ready = game.GeneratePlayCache();
            Gfx.Frames(100);
            // Before the first tap the hero stays at its X for 100 frames, the status is READY and
            // two right spikes are visible.
            Assert.Equal((GameStatus.READY, ready.BitMe.X, 2), (Status, game.GeneratePlayCache().BitMe.X, ready.RSpikes.Count(s => !s.Hidden)));

            Gfx.Tap(240, 400);
            Fly(game, 1);
            var cache = game.GeneratePlayCache();
            // After the first point the right spikes are gone and two appear on the left wall.
            Assert.True(cache.RSpikes.All(s => s.Hidden) && cache.LSpikes.Count(s => !s.Hidden) == 2);
            Fly(game, 5);
            cache = game.GeneratePlayCache();
            // At 5 points the gravity has grown to 0.08 in size and three spikes are shown.
            Assert.Equal((0.08, 3), (Math.Round(Math.Abs(cache.BitMe.Gravity), 3), cache.SpikeCount));

            var boom = Gfx.Game.Components.OfType<ParticleSystem>().Last();
            // The last ParticleSystem is taken as the explosion. Fewer free particles after death
            // means particles were emitted.
            int free = boom.FreeParticleCount;
            for (int i = 0; i < 400 && Status != GameStatus.GAMEOVER; i++)
                Gfx.Frames(1);
            Assert.True(game.GeneratePlayCache().BitMe.IsDead && boom.FreeParticleCount < free);
            // The game-over screen comes only after a delay, so it is absent right after death and
            // present 200 frames later.
            Assert.NotEqual("GameOverScreen", Top);
            Gfx.Frames(200);
            Assert.Equal("GameOverScreen", Top);
        });

        [Fact]
        public void ArcadeAddsAShurikenEverySevenPointsUpToFiveAndAShurikenKills() => Gfx.Run(() =>
        {
            var game = Play(500);
            Func<int> active = () => game.GeneratePlayCache().Shurikens.Count(s => s.Active);
            Assert.Equal(1, active());
            Gfx.Tap(240, 400);
            // Pairs of score and active shurikens. There is one at the start and still one at 6,
            // one more at each multiple of 7, and the count stops at 5 (35 still gives 5).
            foreach (var (score, count) in new[] { (6, 1), (7, 2), (14, 3), (21, 4), (28, 5), (35, 5) })
            {
                Wall(game, score);
                Assert.Equal(count, active());
            }

            var cache = game.GeneratePlayCache();
            var shuriken = cache.Shurikens.First(s => s.Active);
            (shuriken.X, shuriken.Y) = (cache.BitMe.X, cache.BitMe.Y);
            game.RestoreData(cache);
            Console.SetIn(new StringReader("1\n"));
            Gfx.Frames(2);
            Assert.Equal(GameStatus.GAMEOVER, Status);
            WaitSubmitted();
            // An arcade score only changes CamoHiScore, which becomes the larger of the old best
            // and 35.
            Assert.Equal((best[0], Math.Max(best[1], 35)), (AppContext.GameData.HiScore, AppContext.GameData.CamoHiScore));
        });

        [Fact]
        public void EscapePausesThePlayResumeGoesOnAndHomeLeavesIt() => Gfx.Run(() =>
        {
            var game = Play(260);
            Gfx.Tap(240, 400);
            Gfx.Frames(10);
            Gfx.Back();
            Assert.Equal("PauseScreen", Top);
            var paused = game.GeneratePlayCache().BitMe;
            Gfx.Frames(100);
            // While paused the hero's X stays the same for 100 frames. After the resume tap at
            // (180, 390) it moves on.
            Assert.Equal(paused.X, game.GeneratePlayCache().BitMe.X);

            Gfx.Tap(180, 390);
            Assert.Equal((GameStatus.STARTED, "GameplayScreen"), (Status, Top));
            Gfx.Frames(5);
            Assert.True(game.GeneratePlayCache().BitMe.X > paused.X);

            Gfx.Back();
            // Home at (300, 390) leaves the game and returns to just the background and the main
            // menu.
            Gfx.Tap(300, 390);
            Gfx.Frames(100);
            Assert.Equal(new[] { "BackgroundScreen", "MainMenuScreen" }, Gfx.Names());
        });

        [Fact]
        public void GameOverKeepsTheBestScoreSharesRestartsAndOnlySubmitsScoresAboveZero() => Gfx.Run(() =>
        {
            var game = Play(260);
            Console.SetIn(new StringReader("1\n"));
            Gfx.Tap(240, 400);
            Fly(game, 1);
            Gfx.Frames(400);
            Assert.Equal("GameOverScreen", Top);
            WaitSubmitted();
            GameDataStorage.LoadGameData(out GameData saved, out _);
            // A classic score of 1 raises HiScore only if the old best was lower. CamoHiScore is
            // unchanged.
            Assert.Equal((Math.Max(best[0], 1), best[1]), (saved.HiScore, saved.CamoHiScore));

            // The share tap writes text with the score and the app's deep link.
            Gfx.Tap(360, 460);
            Assert.Contains("I scored 1 points", output.ToString());
            Assert.Contains(DeepLinkHelper.BuildApplicationDeepLink(), output.ToString());

            Gfx.Tap(120, 460);
            Gfx.Frames(100);
            // Restart at (120, 460) builds a new GameplayScreen. The old one must have dropped its
            // OnScoreChanged handler.
            Assert.NotSame(game, Gfx.Screens.GetScreens().OfType<GameplayScreen>().Single());
            Assert.DoesNotContain(game, Gfx.Listeners(typeof(AppContext.PlayData), "OnScoreChanged"));
            Assert.Equal((GameStatus.READY, GameMode.CLASSIC), (Status, AppContext.GameMode));
            Gfx.Tap(240, 400);
            Gfx.Frames(400);
            Assert.Equal("GameOverScreen", Top);
            Thread.Sleep(500);
            Gfx.Frames(5);
            // The restarted run dies at 0 points, so nothing is submitted. Output keeps just the
            // one "POST score" line from the first run.
            Assert.False(AppContext.PlayData.ScoreSubmitted);
            Assert.Single(output.ToString().Split('\n'), line => line.StartsWith("POST score"));

            Gfx.Back();
            Gfx.Frames(100);
            Assert.Equal(new[] { "BackgroundScreen", "MainMenuScreen" }, Gfx.Names());

            Play(260);
            Gfx.Tap(240, 400);
            Gfx.Frames(400);
            // From this game-over screen, (240, 460) opens the leaderboard on top of the main
            // menu.
            Gfx.Tap(240, 460);
            Gfx.Frames(100);
            Assert.Equal(new[] { "BackgroundScreen", "MainMenuScreen", "LeaderboardScreen" }, Gfx.Names());
        });

        [Fact]
        public void SuspendedPlayResumesReadyAndATombstonedOneComesBackTheSame() => Gfx.Run(() =>
        {
            var game = Play(500);
            Gfx.Tap(240, 400);
            Wall(game, 3);
            // Losing focus writes the tombstone file. Its "AutoSave" entry holds the play state as
            // JSON in its second element.
            Focus(false);
            var tomb = JsonSerializer.Deserialize<LeaderboardEntry>(
                JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(PhoneHost.TombstonePath))["AutoSave"][1]);
            Gfx.Frames(100);
            Assert.Equal(tomb.BitMe.X, game.GeneratePlayCache().BitMe.X);
            Focus(true);
            Gfx.Frames(100);
            // The hero does not move while unfocused, and regaining focus resumes at READY in the
            // same place.
            Assert.Equal((GameStatus.READY, tomb.BitMe.X), (Status, game.GeneratePlayCache().BitMe.X));

            // The process ended while suspended: State comes back from the tombstone file.
            Gfx.Screens.Deactivate();
            foreach (var screen in Gfx.Screens.GetScreens())
                Gfx.Screens.RemoveScreen(screen);
            PhoneApplicationService.Current.State["AutoSave"] = tomb;
            // The mode is set to CLASSIC so that the ARCADE checked below can only come from the
            // tombstone.
            AppContext.GameMode = GameMode.CLASSIC;
            Assert.True(Gfx.Screens.Activate(false));
            var back = Gfx.Screens.GetScreens().OfType<GameplayScreen>().Single().GeneratePlayCache();
            Assert.Equal((GameStatus.READY, 3, GameMode.ARCADE), (Status, back.Score, back.PlayMode));
            // Spikes and shurikens must match the tombstone in both position and visibility.
            Assert.Equal(tomb.RSpikes.Concat(tomb.LSpikes).Select(s => (s.Y, s.Hidden)), back.RSpikes.Concat(back.LSpikes).Select(s => (s.Y, s.Hidden)));
            Assert.Equal(tomb.Shurikens.Select(s => (s.X, s.Active)), back.Shurikens.Select(s => (s.X, s.Active)));
        });
    }
}
