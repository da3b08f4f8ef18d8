/*
 * Shows a mode-selection menu: a header panel carrying a "SELECT MODE" label slides in, and a
 * second panel holds Classic and Arcade image buttons. Choosing a button sets AppContext.GameMode,
 * closes this screen and pushes a new GameplayScreen, which reads the mode when it activates.
 * Backing out closes the screen, reverses the header's transition and tells MainMenuScreen to
 * begin its transition.
 */
using System;
using System.IO.IsolatedStorage;
using System.Xml.Linq;
using Microsoft.Phone.Shell;
using Microsoft.Phone.Tasks;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using Bouncy.Library;
using Bouncy.Engine;
using System.Windows;

namespace Bouncy.Game
{
    internal class ModeSelectScreen : MenuScreen
    {
        ContentManager content;

        Panel header;
        

        public ModeSelectScreen() : base(string.Empty)
        {
            // Only taps are enabled for this screen.
            EnabledGestures = GestureType.Tap;
        }

        public override void Activate(bool instancePreserved)
        {
            // A preserved instance keeps its controls; only a fresh one loads content and builds
            // them.
            if (!instancePreserved)
            {
                if (!BitGame.ContentLoaded)
                {
                    BitGame.LoadGameContent();
                }

                content = new ContentManager(ScreenManager.Game.Services, "Content");

                // The header gets Y positions of -100 and 80, the DOWN direction and a 0.2
                // transition delay.
                header = new Panel(new Vector2(0f, -100f), new Vector2(0f, 80f), new Vector2(Utility.ViewportWidth, 120f));
                header.TransitionDirection = TransitionDirection.DOWN;
                header.TransitionDelayTimer = 0.2f;
                header.TransitionOn = true;

                //Header
                {
                    // The label is centered horizontally from its measured text width and placed
                    // at the header's Y.
                    float x = (ScreenManager.GraphicsDevice.Viewport.Width - Fonts.HeaderFont.MeasureString("SELECT MODE").X) * 0.5f;
                    TextControl lblSelectMode = new TextControl(Fonts.HeaderFont,
                        new Vector2(x, header.Position.Y),
                        Color.White,
                        "SELECT MODE") { Alpha = TransitionAlpha };
                    header.AddChild(lblSelectMode);

                    header.Alpha = TransitionAlpha;

                    // The buttons start 40 pixels below the header's end position plus the label
                    // height; Arcade sits 240 pixels below Classic.
                    float yPos = header.EndPosition.Y + lblSelectMode.Size.Y + 40f;
                    Panel transitionPanel = new Panel(new Vector2(0f, yPos), new Vector2(480f, 80.0f));

                    ImageButtonControl btnClassicMode = new ImageButtonControl(content.Load<Texture2D>(@"Buttons\ClassicButton"), new Vector2(40f, transitionPanel.Position.Y));
                    btnClassicMode.Touch += new EventHandler<EventArgs>(classicMode_Touch);
                    transitionPanel.AddChild(btnClassicMode);

                    ImageButtonControl btnArcadeMode = new ImageButtonControl(content.Load<Texture2D>(@"Buttons\ArcadeButton"), new Vector2(40f, btnClassicMode.Position.Y + 240f));
                    btnArcadeMode.Touch += new EventHandler<EventArgs>(arcadeMode_Touch);
                    transitionPanel.AddChild(btnArcadeMode);

                    transitionPanel.Alpha = TransitionAlpha;

                    // Only the button panel joins MenuControls; the header is updated and drawn by
                    // this screen itself.
                    MenuControls.Add(transitionPanel);
                }
            }
        }

        /// <summary>
        /// Unload the content.
        /// </summary>
        public override void Unload()
        {
            content.Unload();
            GC.Collect();
        }

        protected override void OnCancel()
        {
            //We need to first take off THIS screen
            ExitScreen();

            //Tell our parent screen to reverse its transition
            ReverseTransition();

            //Show the Header Screen
            MainMenuScreen.BeginTransition();
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            // The header follows the screen's transition alpha and advances by the elapsed seconds
            // each frame, before the base menu update.
            header.Alpha = TransitionAlpha;
            header.Update((float)gameTime.ElapsedGameTime.TotalSeconds);

            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }

        public override void Draw(GameTime gameTime)
        {
            ScreenManager.SpriteBatch.Begin();
            header.Draw(ScreenManager.SpriteBatch);
            ScreenManager.SpriteBatch.End();

            base.Draw(gameTime);
        }

        public void ReverseTransition()
        {
            // Restarts the header transition with ReverseTransition set.
            header.ReverseTransition = true;
            header.TransitionOn = true;
        }

        #region Event Handling

        /// <summary>
        /// Event handler for when the Classic menu entry is selected.
        /// </summary>
        protected void classicMode_Touch(object sender, EventArgs e)
        {
            if (AppContext.GameData.Sound) { SoundManager.PlaySound("sfx_click"); }
            // Start the classic mode game.
            AppContext.GameMode = GameMode.CLASSIC;

            
            // The mode is already set when GameplayScreen is added for player one, since its
            // Activate reads AppContext.GameMode to decide whether to build shurikens.
            ExitScreen();
            ScreenManager.AddScreen(new GameplayScreen(), PlayerIndex.One);
        }

        /// <summary>
        /// Event handler for when the Arcade menu entry is selected.
        /// </summary>
        protected void arcadeMode_Touch(object sender, EventArgs e)
        {
            if (AppContext.GameData.Sound) { SoundManager.PlaySound("sfx_click"); }
            // Start the arcade mode game.
            AppContext.GameMode = GameMode.ARCADE;
            
            // Same order as the Classic handler, so the new GameplayScreen builds its shuriken
            // pool.
            ExitScreen();
            ScreenManager.AddScreen(new GameplayScreen(), PlayerIndex.One);
            
        }

        #endregion
    }
}
