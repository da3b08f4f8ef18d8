/*
 * Builds and runs the About screen: a header panel with the title, centred credit text, and a
 * footer with two link buttons. Activate creates the controls once per fresh activation and stacks
 * each text row below the previous one. The footer and text go into MenuControls, but the header
 * does not, so Update and Draw drive it directly. Leaving the screen reverses both panel slides
 * and starts the main menu's transition.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;

using Bouncy.Library;

namespace Bouncy.Game
{
    internal class AboutScreen : MenuScreen
    {
        #region Field(s)

        // Content Manager to load and unload game content.
        private ContentManager content;

        /// <summary>
        /// Never added to MenuControls, so its alpha, update and drawing are all handled by this
        /// class.
        /// </summary>
        private Panel header;
        /// <summary>
        /// Added to MenuControls in Activate, so unlike the header it needs no explicit Update or
        /// Draw call here.
        /// </summary>
        private Panel footer;

        #endregion

        #region Property/Propert(y/ies)

        private string DevText
        {
            get
            {
                return "Sam Carter";
            }
        }

        private string ThanksText
        {
            get
            {
                // Two lines joined with Environment.NewLine; SpriteFont.MeasureString returns the
                // width of the widest line, so the block is centred on its longer name.
                return string.Format("T.K. Miller{0}L.M. Carter", Environment.NewLine);
            }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// The base title is empty because the "ABOUT" text is drawn as a child of the header panel
        /// instead.
        /// </summary>
        public AboutScreen()
            : base(string.Empty)
        {
            // To enable taps
            EnabledGestures = GestureType.Tap;
        }

        #endregion

        #region Method(s)

        #region Public Method(s)

        /// <summary>
        /// Load graphics content for the game
        /// </summary>
        public override void Activate(bool instancePreserved)
        {
            // launching or deactivate
            if (!instancePreserved)
            {
                // The null check keeps a second fresh activation from replacing a manager that
                // already holds loaded textures.
                if (content == null)
                    content = new ContentManager(ScreenManager.Game.Services, "Content");

                // The Fonts used below come from the shared loader, so this screen loads them
                // itself if no earlier screen has.
                if (!BitGame.ContentLoaded)
                    BitGame.LoadGameContent();

                // Reused for every control: x centres each item horizontally and y moves down one
                // row at a time.
                float x, y;

                // Header items
                header = new Panel(
                    new Vector2(0, -100),
                    new Vector2(0, 80),
                    new Vector2(Utility.ViewportWidth, 120)
                    );
                // Slides in from above after the same 0.2 delay as the footer, so both panels
                // start moving together.
                header.TransitionDirection = TransitionDirection.Up;
                header.TransitionDelayTimer = 0.2f;
                header.TransitionOn = true;

                // Centres the text in the viewport. For example, a 480-wide viewport and a
                // 200-wide string give x = (480 - 200) * 0.5 = 140.
                x = (Utility.ViewportWidth - Fonts.HeaderFont.MeasureString("ABOUT").X) * 0.5f;

                TextControl txtTitle = new TextControl(
                    Fonts.HeaderFont,
                    new Vector2(x, header.Position.Y),
                    Color.White,
                    "ABOUT")
                {
                    Alpha = TransitionAlpha
                };

                header.AddChild(txtTitle);

                // This only copies the current TransitionAlpha; Update copies it again every frame
                // so the header fades with the screen.
                header.Alpha = TransitionAlpha;

                #region Content

                // The first content row goes 40 pixels below the header's final resting position
                // plus the title's height. For example, an end Y of 80 and a title 50 high put it
                // at y = 170.
                y = header.EndPosition.Y + txtTitle.Size.Y + 40;
                x = (Utility.ViewportWidth - Fonts.CaptionFont.MeasureString("Development").X) * 0.5f;
                TextControl txtDevelopment = new TextControl(
                    Fonts.CaptionFont,
                    new Vector2(x, y),
                    Color.White,
                    "Development")
                {
                    Alpha = TransitionAlpha
                };

                MenuControls.Add(txtDevelopment);
                #endregion

                // A caption and its body text are 10 pixels apart, while the gap between groups
                // below is 20.
                y = txtDevelopment.Position.Y + txtDevelopment.Size.Y + 10;
                x = (Utility.ViewportWidth - Fonts.InfoFont.MeasureString(DevText).X) * 0.5f;
                TextControl txtDevSub = new TextControl(
                    Fonts.InfoFont,
                    new Vector2(x, y),
                    Color.White,
                    DevText)
                {
                    Alpha = TransitionAlpha
                };

                MenuControls.Add(txtDevSub);
                #region Thanks

                y = txtDevSub.Position.Y + txtDevSub.Size.Y + 20;
                x = (Utility.ViewportWidth - Fonts.CaptionFont.MeasureString("Special Thanks").X) * 0.5f;
                TextControl txtThanks = new TextControl(
                    Fonts.CaptionFont,
                    new Vector2(x, y),
                    Color.White,
                    "Special Thanks")
                {
                    Alpha = TransitionAlpha
                };

                MenuControls.Add(txtThanks);
                #endregion

                y = txtThanks.Position.Y + txtThanks.Size.Y + 10;
                x = (Utility.ViewportWidth - Fonts.InfoFont.MeasureString(ThanksText).X) * 0.5f;
                TextControl txtThanksSub = new TextControl(
                    Fonts.InfoFont,
                    new Vector2(x, y),
                    Color.White,
                    ThanksText)
                {
                    Alpha = TransitionAlpha
                };

                MenuControls.Add(txtThanksSub);

                // Footer items
                footer = new Panel(
                    new Vector2(0, Utility.ViewportHeight),
                    new Vector2(0, Utility.ViewportHeight - 200),
                    new Vector2(Utility.ViewportWidth, 80)
                    );
                footer.TransitionDirection = TransitionDirection.Down;
                footer.TransitionDelayTimer = 0.2f;
                footer.TransitionOn = true;

                // Both buttons are laid out from a 200-wide strip centred in the viewport, with
                // the second one 120 to the right. In a 480-wide viewport they sit at x = 140 and
                // x = 260.
                x = (Utility.ViewportWidth - 200) * 0.5f;

                var btn = new ImageButtonControl(
                    content.Load<Texture2D>(@"Buttons\Facebook"),
                    new Vector2(x, footer.Position.Y));
                btn.Touch += new EventHandler<EventArgs>(facebookButtonTouch);

                footer.AddChild(btn);

                x = (Utility.ViewportWidth - 200) * 0.5f + 120;
                btn = new ImageButtonControl(
                    content.Load<Texture2D>(@"Buttons\EMail"),
                    new Vector2(x, footer.Position.Y));
                btn.Touch += new EventHandler<EventArgs>(emailButtonTouch);

                footer.AddChild(btn);

                footer.Alpha = TransitionAlpha;

                MenuControls.Add(footer);
            }
        }

        private void emailButtonTouch(object sender, EventArgs e)
        {
            // The click sound plays only when the saved sound setting is on; the launcher opens
            // either way.
            if (AppContext.GameData.Sound)
                SoundManager.PlaySound("sfx_click");

            BitGame.ShowEmailTask();
        }

        private void facebookButtonTouch(object sender, EventArgs e)
        {
            if (AppContext.GameData.Sound)
                SoundManager.PlaySound("sfx_click");

            BitGame.ShowFacebook();
        }

        /// <summary>
        /// Unload graphics content used by the game
        /// </summary>
        public override void Unload()
        {
            content.Unload();
            // Forces a collection right after the textures are released, so their memory is
            // reclaimed immediately instead of at some later point.
            GC.Collect();
        }

        #endregion

        #region Protected Method(s)

        /// <summary>
        /// Handles the back button press, updates the game state(s), header and footer transition states
        /// </summary>
        protected override void OnCancel()
        {
            // Exits first, then sends the header and footer back the way they came, then starts
            // the main menu's own transition.
            ExitScreen();

            // transition the header and footer
            ReverseTransition();

            MainMenuScreen.BeginTransition();
        }

        /// <summary>
        /// Updates the game state
        /// (elements that don't belong to the game time don't need to be tracked)
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            // The header is not in MenuControls, so it gets the screen's current fade and elapsed
            // seconds here before the base class updates everything else.
            header.Alpha = TransitionAlpha;

            header.Update((float)gameTime.ElapsedGameTime.TotalSeconds);

            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }

        /// <summary>
        /// Draws the screen
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            // The header uses its own Begin/End batch before base.Draw, so the menu controls are
            // drawn on top of it.
            ScreenManager.SpriteBatch.Begin();

            header.Draw(ScreenManager.SpriteBatch);

            ScreenManager.SpriteBatch.End();

            base.Draw(gameTime);
        }

        #endregion

        #region Public Method(s)

        /// <summary>
        /// Setting TransitionOn again restarts each panel's slide, and ReverseTransition makes that
        /// slide run toward its starting position.
        /// </summary>
        public void ReverseTransition()
        {
            header.ReverseTransition = true;
            header.TransitionOn = true;

            footer.ReverseTransition = true;
            footer.TransitionOn = true;
        }

        #endregion

        #endregion
    }
}
