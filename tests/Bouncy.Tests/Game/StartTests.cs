/*
 * Checks the launch screens, the Play button, that the sound toggle is saved, and that Deactivate
 * followed by Activate rebuilds the same screen stack.
 */
using System.Linq;
using Bouncy.Library;
using Xunit;
using AppContext = Bouncy.Game.AppContext;

namespace Bouncy.Tests
{
    public class StartTests
    {
        [Fact]
        public void TheMenuComesUpAfterLaunching()
        {
            Gfx.Run(() => Gfx.Frames(1));
            // After one frame, the launch must have put up exactly the background and the main
            // menu.
            Assert.Equal(new[] { "BackgroundScreen", "MainMenuScreen" }, Gfx.Launched);
        }

        [Fact]
        public void ATapOnPlayOpensModeSelect()
        {
            Assert.Equal("ModeSelectScreen", Gfx.Run(() =>
            {
                Gfx.MainMenu();
                Gfx.Tap(240, 460);
                Gfx.Frames(60);
                return Gfx.Names().Last();
            }));
        }

        [Fact]
        public void TheSoundCheckboxTogglesSoundAndItIsSavedAndLoadedBack()
        {
            Gfx.Run(() =>
            {
                Gfx.MainMenu();
                bool sound = AppContext.GameData.Sound;
                Gfx.Tap(72, 640);
                Assert.Equal(!sound, AppContext.GameData.Sound);
                Gfx.Tap(240, 460);

                GameData saved;
                string error;
                // The save is read back from disk after the menu is left, and it must hold the
                // flipped sound.
                Assert.True(GameDataStorage.LoadGameData(out saved, out error), error);
                Assert.Equal(!sound, saved.Sound);
            });
        }

        [Fact]
        public void DeactivateThenActivateRebuildsTheSameScreens()
        {
            Gfx.Run(() =>
            {
                Gfx.MainMenu();
                Gfx.Tap(240, 460);
                Gfx.Frames(60);
                var before = Gfx.Names();
                // After Deactivate every screen is removed, so Activate(false) has to rebuild the
                // stack from what was stored. It returns true and gives the same names in the same
                // order.
                Gfx.Screens.Deactivate();
                foreach (var screen in Gfx.Screens.GetScreens())
                    Gfx.Screens.RemoveScreen(screen);

                Assert.True(Gfx.Screens.Activate(false));
                Assert.Equal(before, Gfx.Names());
            });
        }
    }
}
