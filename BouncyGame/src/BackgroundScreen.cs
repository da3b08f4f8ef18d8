/*
 * Fills the screen with one solid color from a fixed palette of eight, and keeps the chosen
 * palette index across deactivation through PhoneApplicationService state. On a fresh start
 * Activate picks a random index, then replaces it with a saved value if one exists. Deactivate
 * saves the index, and ChangeBackground steps to the next palette color, wrapping around.
 */
using System;
using com.mtiks.winmobile;
using Microsoft.Phone.Shell;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Bouncy.Game
{
    class BackgroundScreen : GameScreen
    {
        #region Static

        /// <summary>
        /// Static and public, so every instance and ChangeBackground share one index; it must stay
        /// within 0..colors.Length-1 because Draw indexes the palette with it directly.
        /// </summary>
        public static int ColorIndex;
        static Color[] colors = {
                                    new Color(0, 153, 255),
                                    new Color(255, 0, 0),
                                    new Color(51, 204, 204),
                                    new Color(255, 196, 13),
                                    new Color(153, 255, 0),
                                    new Color(127, 102, 255),
                                    new Color(255, 0, 220),
                                    new Color(254, 100, 46)
                                };

        #endregion

        #region Methods

        public BackgroundScreen()
        {
            TransitionOnTime = TimeSpan.FromSeconds(0.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
            
        }

        public override void Activate(bool instancePreserved)
        {
            if (!instancePreserved)
            {
                // Random.Next(8) returns 0 to 7, so any palette entry can be chosen.
                ColorIndex = new Random().Next(colors.Length);
            }


            // The key is removed in finally whether or not the cast succeeds, so a saved value is
            // applied at most once; a failed cast is reported and the index picked above stays in
            // force.
            if (PhoneApplicationService.Current.State.ContainsKey("ColorIndex"))
            {
                try
                {
                    ColorIndex = (int)PhoneApplicationService.Current.State["ColorIndex"];
                }
                catch (Exception ex)
                {
                    mtiks.Instance.AddException(ex);
                }
                finally
                {
                    PhoneApplicationService.Current.State.Remove("ColorIndex");
                }
            }
        }

        public override void Deactivate()
        {
            try
            {
                // A failure while saving is reported rather than thrown, so base.Deactivate still
                // runs.
                PhoneApplicationService.Current.State["ColorIndex"] = ColorIndex;
            }
            catch (Exception ex)
            {
                mtiks.Instance.AddException(ex);
            }

            base.Deactivate();
        }


        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            // Passes false for coveredByOtherScreen, so the base update treats this screen as
            // uncovered even when others are drawn on top of it.
            base.Update(gameTime, otherScreenHasFocus, false);

            BackgroundPosition = 0;
        }

        public override void Draw(GameTime gameTime)
        {
            // Multiplying by TransitionAlpha scales every channel, so the clear color fades toward
            // transparent black during transitions.
            ScreenManager.GraphicsDevice.Clear(colors[ColorIndex] * TransitionAlpha);
        }

        #endregion

        public static void ChangeBackground()
        {
            // With eight colors, index 7 gives 7 + 1 >= 8, so it wraps to 0; any other index just
            // increments.
            if (ColorIndex + 1 >= colors.Length)
                ColorIndex = 0;
            else
                ColorIndex++;

        }
    }
}
