using System;
using Bouncy.Library;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Bouncy.Game
{
    /// <summary>
    /// Sits between screens: it waits until every old screen has transitioned off, then adds the
    /// requested screens and removes itself.
    /// </summary>
    class LoadingScreen : GameScreen
    {
        #region Fields

        bool loadingIsSlow;
        bool otherScreensAreGone;

        GameScreen[] screensToLoad;

        Texture2D backgroundTexture;
        ContentManager content;
        Rectangle fullscreen;
        #endregion

        #region Initialization

        /// <summary>
        /// The constructor is private: loading screens should
        /// be activated via the static Load method instead.
        /// </summary>
        private LoadingScreen(ScreenManager screenManager, bool loadingIsSlow, GameScreen[] screensToLoad)
        {
            this.loadingIsSlow = loadingIsSlow;
            this.screensToLoad = screensToLoad;

            TransitionOnTime = TimeSpan.FromSeconds(0.5);

            // Starts the background 480 units off and slides it in downward as the screen
            // transitions on.
            BackgroundPosition = 480;
            TransitionDirection = TransitionDirection.Down;
        }


        /// <summary>
        /// Activates the loading screen.
        /// </summary>
        public static void Load(ScreenManager screenManager, bool loadingIsSlow, PlayerIndex? controllingPlayer, params GameScreen[] screensToLoad)
        {
            // Tell all the current screens to transition off.
            foreach (GameScreen screen in screenManager.GetScreens())
                screen.ExitScreen();

            // Collecting while the old screens go away means this pause happens now and not during
            // the next screen.
            GC.Collect();

            // Create and activate the loading screen.
            LoadingScreen loadingScreen = new LoadingScreen(screenManager, loadingIsSlow, screensToLoad);
            // Added after the exit calls, so this screen is not told to exit along with the
            // others.
            screenManager.AddScreen(loadingScreen, controllingPlayer);
        }

        /// <summary>
        /// Activate the screen.
        /// </summary>
        public override void Activate(bool instancePreserved)
        {
            if (!instancePreserved)
            {
                if (content == null)
                    content = new ContentManager(ScreenManager.Game.Services, "Content");


                backgroundTexture = content.Load<Texture2D>("MenuBackground");
                fullscreen = new Rectangle(0, 0, ScreenManager.GraphicsDevice.Viewport.Width, ScreenManager.GraphicsDevice.Viewport.Height);
            }
        }

        /// <summary>
        /// Unload.
        /// </summary>
        public override void Unload()
        {
            content.Unload();
        }

        #endregion

        #region Update and Draw

        /// <summary>
        /// Update the screen.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            // If all the previous screens have finished transitioning
            // off, it is time to actually perform the load.
            if (otherScreensAreGone)
            {
                // Removed before the new screens are added, so it never sits on top of them.
                ScreenManager.RemoveScreen(this);

                foreach (GameScreen screen in screensToLoad)
                {
                    // Null entries are skipped, so callers may pass null in the list.
                    if (screen != null)
                        ScreenManager.AddScreen(screen, ControllingPlayer);
                }

                // Once the load has finished, we use ResetElapsedTime to tell
                // the game's timing mechanism that we have just finished a very
                // long frame, and that it should not try to catch up.
                ScreenManager.Game.ResetElapsedTime();
            }
        }

        /// <summary>
        /// Draw.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            // If we are the only active screen, that means all the previous screens
            // must have finished transitioning off. We check for this in the Draw
            // method, rather than in Update, because it isn't enough just for the
            // screens to be gone: in order for the transition to look good we must
            // have actually drawn a frame without them before we perform the load.
            if (ScreenState == ScreenState.Active &&
                ScreenManager.GetScreens().Length == 1)
            {
                // The flag is set in Draw and acted on in the next Update, so one frame is always
                // drawn without the old screens before the load.
                otherScreensAreGone = true;
            }

            // The gameplay screen takes a while to load, so we display a loading
            // message while that is going on, but the menus load very quickly, and
            // it would look silly if we flashed this up for just a fraction of a
            // second while returning from the game to the menus. This parameter
            // tells us how long the loading is going to take, so we know whether
            // to bother drawing the message.
            ScreenManager.SpriteBatch.Begin();
            // The background is drawn whether or not loading is slow; only the text depends on
            // that flag.
            ScreenManager.SpriteBatch.Draw(backgroundTexture, fullscreen, Color.White * TransitionAlpha);
            ScreenManager.SpriteBatch.End();

            if (loadingIsSlow)
            {
                ScreenManager.SpriteBatch.Begin();
                Fonts.DrawCenteredText(ScreenManager.SpriteBatch, Fonts.InfoFont, "Loading...", ScreenManager.GraphicsDevice.Viewport, Color.White * TransitionAlpha);
                ScreenManager.SpriteBatch.End();
            }
        }

        #endregion
    }
}
