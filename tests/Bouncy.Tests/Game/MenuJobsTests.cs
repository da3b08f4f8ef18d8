/*
 * Drives the main menu, the about screen and content loading through Gfx, answering console
 * prompts by feeding standard input and checking what the game writes to standard output. Answer
 * swaps in a one-line reader, opens the screen, waits until the reader is drained and then runs
 * frames so the prompt's callback can finish. All tests write into one static StringWriter, so
 * output builds up across tests and the asserts use Contains or EndsWith rather than matching the
 * whole text.
 */
using System;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Threading;
using System.Xml.Serialization;
using Bouncy.Game;
using Bouncy.Library;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Xunit;
using AppContext = Bouncy.Game.AppContext;

namespace Bouncy.Tests
{
    public class MenuJobsTests
    {
        // Prompts and task lines go to standard output.
        static readonly StringWriter output = new StringWriter();

        // The prompt's answer is read and its callback has run.
        static void Answer(string line, Action open)
        {
            // The trailing newline makes the text one complete console answer; Peek returns -1
            // once the prompt has read all of it.
            var input = new StringReader(line + "\n");
            Console.SetIn(input);
            open();
            // Draining the reader only shows the line was read. The sleep and the 20 frames give
            // the callback time to act before anything is asserted.
            Gfx.Until(() => input.Peek() < 0);
            Thread.Sleep(100);
            Gfx.Frames(20);
        }

        [Fact]
        public void MainMenuPromptsColoursSoundRateAndQuitNo()
        {
            Gfx.Run(() =>
            {
                Console.SetOut(output);
                // With Rated off and RatePrompt on, opening the main menu asks to rate. Answering
                // 2 picks "not now", so Rated must stay false.
                AppContext.GameData.Rated = false;
                AppContext.GameData.RatePrompt = true;
                Answer("2", Gfx.MainMenu);
                Assert.Contains("1) rate *\n  2) not now", output.ToString());
                Assert.False(AppContext.GameData.Rated);

                int firstColor = BackgroundScreen.ColorIndex;
                // Eight taps on the colour button walk through all eight colours and end on the
                // first. For example, starting at index 5, the third tap expects (5 + 3) % 8 = 0.
                for (int i = 1; i <= 8; i++)
                {
                    Gfx.Tap(240, 280);
                    Assert.Equal((firstColor + i) % 8, BackgroundScreen.ColorIndex);
                }

                bool sound = AppContext.GameData.Sound;
                Gfx.Tap(72, 640);
                Gfx.Tap(184, 640);
                // EndsWith checks that the tap at x 184 wrote the review task as the latest output
                // line.
                Assert.EndsWith("MarketplaceReviewTask\n", output.ToString());
                GameData saved;
                string error;
                // The file on disk must hold both the flipped sound and Rated. This shows the taps
                // saved the game data and did not only change it in memory.
                Assert.True(GameDataStorage.LoadGameData(out saved, out error), error);
                Assert.True(saved.Rated && saved.Sound == !sound);

                // Back on the main menu brings up the quit prompt. After it is answered, the main
                // menu is still the top screen.
                Answer("1", Gfx.Back);
                Assert.Contains("[Quit Game]", output.ToString());
                Assert.Equal("MainMenuScreen", Gfx.Names().Last());
            });
        }

        [Fact]
        public void AboutShowsCreditsAndItsButtonsOpenFacebookAndMail()
        {
            Gfx.Run(() =>
            {
                Console.SetOut(output);
                Gfx.MainMenu();
                Gfx.Tap(408, 640);
                // Lets the about screen's transition finish before the screen is picked up and
                // drawn.
                Gfx.Frames(200);
                var about = Assert.IsType<AboutScreen>(Gfx.Screens.GetScreens().Last());

                var device = Gfx.Game.GraphicsDevice;
                var pixels = new Color[480 * 800];
                using (var target = new RenderTarget2D(device, 480, 800))
                {
                    device.SetRenderTarget(target);
                    device.Clear(Color.Black);
                    about.Draw(new GameTime());
                    device.SetRenderTarget(null);
                    target.GetData(pixels);
                }
                // Text lines below the header: Development, its name, Special Thanks, two names.
                var rows = Enumerable.Range(140, 400).Select(y => pixels.Skip(y * 480).Take(480).Any(c => c != Color.Black)).ToArray();
                // Counts runs of lit rows from y 140 on. A row starts a run when it has a
                // non-black pixel and the row above it, if any, has none. Five runs means five
                // separate text lines.
                Assert.Equal(5, rows.Where((white, y) => white && (y == 0 || !rows[y - 1])).Count());

                Gfx.Tap(180, 640);
                Gfx.Tap(300, 640);
                Assert.Contains("WebBrowserTask Uri=\"https://www.facebook.com/PixelBounceGame\"", output.ToString());
                // The mail line must carry the game assembly's version followed by a closing
                // quote.
                Assert.Contains("Version: " + typeof(BitGame).Assembly.GetName().Version + "\"", output.ToString());
                Gfx.Back();
                Gfx.Frames(100);
                Assert.Equal("MainMenuScreen", Gfx.Names().Last());
            });
        }

        [Fact]
        public void EachContentLoadCountsAPlayAndASaveBeforeTheCutOffIsLegacy()
        {
            Gfx.Run(() =>
            {
                GameData data = AppContext.GameData;
                // The date is just before the legacy cut-off and is written straight into
                // GameData.xml in isolated storage, so the next content load reads this file.
                data.LastDateActive = new DateTime(2014, 4, 29, 8, 4, 59);
                using (var store = IsolatedStorageFile.GetUserStoreForAssembly())
                using (var file = store.CreateFile("GameData.xml"))
                    new XmlSerializer(typeof(GameData)).Serialize(file, data);

                BitGame.LoadGameContent();
                // Only the first load sees the old date. After Save, the second load no longer
                // reports legacy.
                Assert.True(AppContext.GameData.IsLegacy);
                AppContext.Save();
                BitGame.LoadGameContent();
                Assert.False(AppContext.GameData.IsLegacy);
                // Each content load adds one play, so two loads give the starting count plus 2.
                Assert.Equal(data.PlayCount + 2, AppContext.GameData.PlayCount);
            });
        }
    }
}
