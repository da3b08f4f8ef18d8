/*
 * Runs the title menu: a logo panel, a play panel and a bottom panel of sound, rate, leaderboard
 * and about controls slide in, while an animated sprite blinks at intervals and a tap area over it
 * changes the background. The three panels are static so that other screens can call
 * ReverseTransition and BeginTransition to slide them out and back in without a reference to this
 * screen. Choosing a screen adds it on top without exiting the menu, slides the panels out and
 * saves app data. Back asks for confirmation before quitting.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using Bouncy.Library;

namespace Bouncy.Game
{
	// The main menu screen is the first thing displayed when the game starts up.
	class MainMenuScreen : MenuScreen
	{
		#region Constants

		/// <summary>
		/// Seconds between blink animations; Update counts animTimer down from this value.
		/// </summary>
		const float animInterval = 4f;

		#endregion

		#region Fields

		float animTimer = 0;

		/// <summary>
		/// Static so that the static transition methods, called from other screens, can reach the
		/// menu's panels.
		/// </summary>
		static Panel panelOne;

        static Panel panelTwo;

		static Panel logo;

		Sprite bitMe;

		/// <summary>
		/// A tap area over the sprite that is not part of any panel, so HandleInput feeds it
		/// gestures itself; Draw never draws it.
		/// </summary>
		ButtonControl colorButton;

		Random random = new Random();

		ContentManager content;

		#endregion

		#region Initialization

		public MainMenuScreen()
			: base(String.Empty)
		{
            EnabledGestures = GestureType.Tap;
        }

		public override void Activate(bool instancePreserved)
		{
			if (!instancePreserved)
			{
				// Created once and reused across activations; Unload releases everything loaded
				// through it.
				if (content == null)
                    content = new ContentManager(ScreenManager.Game.Services, "Content");

				if (!BitGame.ContentLoaded)
					BitGame.LoadGameContent();

				bitMe = new Sprite(content.Load<Texture2D>("BitMeAnim"), new Vector2(240, 280), 8, 8, 1, TransitionAlpha);

				bitMe.AddAnimation(new Animation("idle", 0, 0, 100, AnimationType.Repeat));
				bitMe.AddAnimation(new Animation("blink", 1, 3, 100, AnimationType.PlayOnce));
				bitMe.AddAnimation(new Animation("dblink", 1, 7, 100, AnimationType.PlayOnce));
				bitMe.SetCurrentAnimation("idle");

				colorButton = new ButtonControl(new Vector2(170, 220), new Vector2(140, 130));
				colorButton.Touch += new EventHandler<EventArgs>(ColorButton_Touch);

				// The three panels each arrive from a different side (top, left, bottom) after the
				// same half-second delay.
				logo = new Panel(new Vector2(0, -300f), Vector2.Zero, new Vector2(480, 100));
				logo.TransitionDirection = TransitionDirection.Top;
				logo.TransitionDelayTimer = 0.5f;
				logo.TransitionOn = true;

				float x = (ScreenManager.GraphicsDevice.Viewport.Width - Fonts.HeaderFont.MeasureString("PIXEL BOUNCE").X) * 0.5f;

				logo.AddChild(new TextControl(Fonts.HeaderFont, new Vector2(x, logo.Position.Y + 15), Color.White, "PIXEL BOUNCE"));

				logo.Alpha = TransitionAlpha;

                panelOne = new Panel(new Vector2(480, 420), new Vector2(0f, 420f), new Vector2(480, 80));
				panelOne.TransitionDirection = TransitionDirection.Left;
				panelOne.TransitionDelayTimer = 0.5f;
				panelOne.TransitionOn = true;

                ImageButtonControl menuButton = new ImageButtonControl(content.Load<Texture2D>(@"Buttons\PlayButton"), new Vector2(656, panelOne.Position.Y)) { UserData = "play" };
				menuButton.Touch += new EventHandler<EventArgs>(Button_Touch);
				panelOne.AddChild(menuButton);

				panelOne.Alpha = TransitionAlpha;

				panelTwo = new Panel(new Vector2(0, 800f), new Vector2(0, 600f), new Vector2(480, 80));
				panelTwo.TransitionDirection = TransitionDirection.Bottom;
				panelTwo.TransitionDelayTimer = 0.5f;
				panelTwo.TransitionOn = true;

				// Bottom-row controls sit 112 pixels apart, at x 32, 144, 256 and 368.
				x = 32;

				CheckboxControl soundButton = new CheckboxControl(
					content.Load<Texture2D>(@"Buttons\SoundOn"),
					content.Load<Texture2D>(@"Buttons\SoundOff"),
					new Vector2(x, panelTwo.Position.Y),
					AppContext.GameData.Sound);

				soundButton.Touch += new EventHandler<EventArgs>(Checkbox_Touch);
				panelTwo.AddChild(soundButton);

				x = 144;

				menuButton = new ImageButtonControl(content.Load<Texture2D>(@"Buttons\RateButton"), new Vector2(x, panelTwo.Position.Y)) { UserData = "rate" };
				menuButton.Touch += new EventHandler<EventArgs>(Button_Touch);
				panelTwo.AddChild(menuButton);

				x = 256;

				menuButton = new ImageButtonControl(content.Load<Texture2D>(@"Buttons\ScoreButton"), new Vector2(x, panelTwo.Position.Y)) { UserData = "leaderboard" };
				menuButton.Touch += new EventHandler<EventArgs>(Button_Touch);
				panelTwo.AddChild(menuButton);

				menuButton = new ImageButtonControl(content.Load<Texture2D>(@"Buttons\AboutButton"), new Vector2(368, panelTwo.Position.Y)) { UserData = "about" };
				menuButton.Touch += new EventHandler<EventArgs>(Button_Touch);
				panelTwo.AddChild(menuButton);

				panelTwo.Alpha = TransitionAlpha;

                // The prompt is shown on activation whenever GameData says so. The callback runs
                // later, and only choice 0, "rate", opens the rating page; a null result or "not
                // now" does nothing.
                if (AppContext.GameData.ShouldRate)
                {
                    string message = "If you like this game how about rating it.";

                    Guide.BeginShowMessageBox(
                    "Rate This Game",
                    message,
                    new[] { "rate", "not now" },
                    0,
                    MessageBoxIcon.None,
                    async =>
                    {
                        if (async.IsCompleted)
                        {
                            int? choice =
                                Guide.EndShowMessageBox(async);
                            if (choice.HasValue && choice.Value == 0)
                            {
                                BitGame.ShowRateGame();
                            }
                        }
                    },
                    null);
                }
			}
		}

		public override void Unload()
		{
			content.Unload();
		}

		#endregion

		#region Input

		private void Checkbox_Touch(object sender, EventArgs e)
		{
            // The checkbox's new state becomes the sound setting, so the click sound plays only
            // when sound has just been turned on.
            AppContext.GameData.Sound = (sender as CheckboxControl).BooleanState;

            if( AppContext.GameData.Sound )
                SoundManager.PlaySound("sfx_click");
	    }

		private void ColorButton_Touch(object sender, EventArgs e)
		{
			if (AppContext.GameData.Sound)
				SoundManager.PlaySound("sfx_click");

			BackgroundScreen.ChangeBackground();
		}

		private void Button_Touch(object sender, EventArgs e)
		{
			// Buttons are told apart by the string stored in UserData when they were created in
			// Activate.
			string buttonId = (sender as ImageButtonControl).UserData as string;
            bool leavesMenu = true;

            if (AppContext.GameData.Sound)
                SoundManager.PlaySound("sfx_click");

            switch (buttonId)
			{
                case "play":
				    ScreenManager.AddScreen(new ModeSelectScreen(), PlayerIndex.One);
				    break;
                case "leaderboard":
				    ScreenManager.AddScreen(new LeaderboardScreen(), PlayerIndex.One);
				    break;
                case "about":
				    ScreenManager.AddScreen(new AboutScreen(), PlayerIndex.One);
				    break;
                case "rate":
                    BitGame.ShowRateGame();
                    // Rating leaves the menu in place, so the panels stay and nothing is saved;
                    // every other id, including one that matches no case, reverses the panels and
                    // saves.
                    leavesMenu = false;
                    break;
			}

            if (leavesMenu)
            {
                ReverseTransition();
                AppContext.Save();
            }
		}

		/// <summary>
		/// Unlike BeginTransition this does not check for null, so Activate must have run at least
		/// once before it is called.
		/// </summary>
		public static void ReverseTransition()
		{
			logo.ReverseTransition = true;
			logo.TransitionOn = true;
			panelOne.ReverseTransition = true;
			panelOne.TransitionOn = true;
			panelTwo.ReverseTransition = true;
			panelTwo.TransitionOn = true;
		}

		/// <summary>
		/// Brings the panels back in with a shorter 0.1-second delay; panels not yet created are
		/// skipped.
		/// </summary>
		public static void BeginTransition()
		{
			if (logo != null)
			{
				logo.TransitionDelayTimer = 0.1f;
				logo.ReverseTransition = false;
				logo.TransitionOn = true;
			}

			if (panelOne != null)
			{
				panelOne.TransitionDelayTimer = 0.1f;
				panelOne.ReverseTransition = false;
				panelOne.TransitionOn = true;
			}

			if (panelTwo != null)
			{
				panelTwo.TransitionDelayTimer = 0.1f;
                panelTwo.ReverseTransition = false;
				panelTwo.TransitionOn = true;
			}
		}

		protected override void OnCancel()
		{
            string message = "Are you sure you want to quit?";

            // The default button is "No"; only index 1, "Yes", exits the game and then runs the
            // base cancel through DoExit.
            Guide.BeginShowMessageBox(
                "Quit Game",
                message,
                new[] { "No", "Yes" },
                0,
                MessageBoxIcon.None,
                async =>
                {
                    if (async.IsCompleted)
                    {
                        int? choice =
                            Guide.EndShowMessageBox(async);
                        if (choice.HasValue && choice.Value == 1)
                        {
                            ScreenManager.Game.Exit();
                            DoExit();
                        }
                    }
                },
                null);
        }

		/// <summary>
		/// Gives the message box callback a way to run MenuScreen's own OnCancel, which this class
		/// overrides.
		/// </summary>
		void DoExit()
		{
			base.OnCancel();
		}

		#endregion

        #region Touch handling
        public override void HandleInput(GameTime gameTime, InputState input)
        {
            base.HandleInput(gameTime, input);

            // The panels and the color button are not in the base menu's control list, so gestures
            // are passed to each of them here.
            panelOne.HandleInput(input.Gestures);
            panelTwo.HandleInput(input.Gestures);
            logo.HandleInput(input.Gestures);

            foreach (GestureSample gesture in input.Gestures)
            {
                colorButton.HandleTouch(gesture);
            }
        }
        #endregion

		#region Update and Draw

		public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
		{
			// Every element follows the screen's fade each frame.
			bitMe.Alpha = TransitionAlpha;
			logo.Alpha = TransitionAlpha;
			panelOne.Alpha = TransitionAlpha;
			panelTwo.Alpha = TransitionAlpha;

			// Play the animation occasionally
			if (animTimer == 0)
			{
				// random.Next(0, 10) yields 0 to 9; the five odd values pick blink and the five
				// even ones pick dblink, so each is equally likely.
				if (random.Next(0, 10) % 2 != 0)
					bitMe.SetCurrentAnimation("blink");
				else
					bitMe.SetCurrentAnimation("dblink");

				// animTimer starts at 0, so the first frame plays an animation. The clamp below
				// lands exactly on 0 after about four seconds, roughly 240 frames at 60 frames per
				// second.
				animTimer = animInterval;
			}
			else
			{
				animTimer = MathHelper.Clamp(animTimer - (float)gameTime.ElapsedGameTime.TotalSeconds, 0, animInterval);
			}

			bitMe.Update(gameTime);
			logo.Update((float)gameTime.ElapsedGameTime.TotalSeconds);
			panelOne.Update((float)gameTime.ElapsedGameTime.TotalSeconds);
			panelTwo.Update((float)gameTime.ElapsedGameTime.TotalSeconds);

			base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
		}

		public override void Draw(GameTime gameTime)
		{
			ScreenManager.SpriteBatch.Begin();

			logo.Draw(ScreenManager.SpriteBatch);
			panelOne.Draw(ScreenManager.SpriteBatch);
			panelTwo.Draw(ScreenManager.SpriteBatch);
			ScreenManager.SpriteBatch.End();

			// The sprite is drawn in its own batch after the panels, so it appears above them.
			ScreenManager.SpriteBatch.Begin();
			bitMe.Draw(ref ScreenManager.SpriteBatch);
			ScreenManager.SpriteBatch.End();
		}

		#endregion
	}
}
