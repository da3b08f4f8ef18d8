/*
 * Shows a centered splash image while game content loads on a background thread, then hands over
 * to the background and main menu screens. The first Update starts the load thread. While active,
 * the screen accumulates time and exits only after the thread has stopped and at least 1.5 seconds
 * have passed. When the fade-out reaches its end, it adds BackgroundScreen and MainMenuScreen.
 */
using System;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Bouncy.Game
{
    class SplashScreen : GameScreen
    {
        #region Fields

        /// <summary>
        /// Minimum seconds on screen; time is counted only while the screen is Active and the
        /// thread exists.
        /// </summary>
        const float timeToStayOnScreen = 1.5f;

        ContentManager content;
        Texture2D splashTexture;
        float timer;
        bool startLoading;
        Thread thread;

        #endregion

        #region Methods

        /// <summary>
        /// Constructor.
        /// </summary>
        public SplashScreen()
        {
            TransitionOnTime = TimeSpan.FromSeconds(0.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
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

                splashTexture = content.Load<Texture2D>("SplashScreen");
            }
        }
        
        /// <summary>
        /// Unload.
        /// </summary>
        public override void Unload()
        {
            content.Unload();
        }

        /// <summary>
        /// Update the screen.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            if (!startLoading)
            {
                // Once we start drawing the loading screen, the screen transition takes a
                // few frames to finish. We want to wait for it to finish before we begin
                // loading the actual game content, so we have to give it some frames by
                // using a bool and waiting a few update cycles.
                startLoading = true;

                LoadContentAsync();
            }

            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            if (ScreenState == ScreenState.Active)
            {
                // If LoadContentAsync returned early because a load was already running, thread
                // stays null and this branch does nothing.
                if (thread != null)
                {
                    timer += (float)gameTime.ElapsedGameTime.TotalSeconds;

                    // Example: if the thread stops at 0.4 s, the exit waits until timer reaches
                    // 1.5. The IsExiting check keeps ExitScreen from being called again on later
                    // frames.
                    if (thread.ThreadState == System.Threading.ThreadState.Stopped && !IsExiting && timer >= timeToStayOnScreen)
                    {
                        ExitScreen();
                    }
                }
            }
            else if (ScreenState == ScreenState.TransitionOff && TransitionPosition == 1.0f)
            {
                ScreenManager.AddScreen(new BackgroundScreen(), PlayerIndex.One);
                ScreenManager.AddScreen(new MainMenuScreen(), PlayerIndex.One);
            }
        }

        /// <summary>
        /// Draw.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            Rectangle screenRect = new Rectangle(0, 0, ScreenManager.GraphicsDevice.Viewport.Width, ScreenManager.GraphicsDevice.Viewport.Height);
            Vector2 position = new Vector2(screenRect.Center.X, screenRect.Center.Y);

            ScreenManager.SpriteBatch.Begin();

            // The tint uses TransitionAlpha for red, green and blue, so the image fades from and
            // to black. The origin at the texture's center (integer halves) places the image's
            // center at the viewport's center.
            ScreenManager.SpriteBatch.Draw(splashTexture, position, null, new Color(TransitionAlpha, TransitionAlpha, TransitionAlpha),
                                           0.0f,
                                           new Vector2(splashTexture.Width / 2, splashTexture.Height / 2),
                                           1.0f, SpriteEffects.None, 0);

            ScreenManager.SpriteBatch.End();
        }

        #endregion

        #region Loading

        private void LoadContentAsync()
        {
            // The shared IsLoading flag keeps a second load thread from starting. It is set only
            // after the thread has started.
            if (BitGame.IsLoading)
                return;

            thread = new Thread(BitGame.LoadGameContent);
            thread.Start();
            BitGame.IsLoading = true;
        }

        #endregion
    }
}
