/*
 * Shows the end-of-round popup over the gameplay screen. A header panel slides in from the top,
 * and a score panel shows the run's score, the mode's high score, and restart, leaderboard and
 * share buttons. Activate builds both panels once. The score panel goes into MenuControls, while
 * the header is updated and drawn by this class itself. Every way out except sharing first exits
 * the GameplayScreen below, then this screen, and then starts a new game, opens the leaderboard or
 * brings the main menu panels back in.
 */
using System;
using Microsoft.Phone.Tasks;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using Bouncy.Library;

namespace Bouncy.Game
{
	class GameOverScreen : MenuScreen
	{
		#region Fields

		private InputAction menuCancel;

		/// <summary>
		/// Kept outside MenuControls, so Update and Draw must drive it directly; it is null until
		/// Activate runs with instancePreserved false.
		/// </summary>
		Panel header;

		#endregion

		#region Initialization

		public GameOverScreen()
			: base(String.Empty)
		{
			TransitionOnTime = TimeSpan.FromSeconds(0.2);
			TransitionOffTime = TimeSpan.FromSeconds(0.2);

			IsPopup = true;

			EnabledGestures = GestureType.Tap;

			menuCancel = new InputAction(new Buttons[] { Buttons.Back }, null, true);
		}

		public override void Activate(bool instancePreserved)
		{
			// Controls are built only on a fresh activation; a preserved instance keeps the ones
			// it already has.
			if (!instancePreserved)
			{
				if (!BitGame.ContentLoaded)
					BitGame.LoadGameContent();

				ContentManager content = new ContentManager(ScreenManager.Game.Services, "Content");

				header = new Panel(new Vector2(0, -100), new Vector2(0, 80), new Vector2(Utility.ViewportWidth, 120));
				header.TransitionDirection = TransitionDirection.Top;
				header.TransitionDelayTimer = 0.2f;
				header.TransitionOn = true;

				// Centers text horizontally using half of the leftover width, so with a 480-pixel
				// viewport and 200-pixel text x is 140; the same formula is reused for every label
				// below.
				float x = (ScreenManager.GraphicsDevice.Viewport.Width - Fonts.HeaderFont.MeasureString("GAME OVER").X) * 0.5f;

				TextControl title = new TextControl(Fonts.HeaderFont, new Vector2(x, header.Position.Y), Color.White, "GAME OVER");
				title.Alpha = TransitionAlpha;

				header.AddChild(title);

				header.Alpha = TransitionAlpha;

				// Starts the score block 40 pixels below the header's end position plus the title
				// height. Each label after it is placed relative to the previous one, because
				// title is reassigned each time.
				float y = header.EndPosition.Y + title.Size.Y + 40;

                Panel scorePanel = new Panel(new Vector2(0, y), new Vector2(480, 80));

				x = (ScreenManager.GraphicsDevice.Viewport.Width - Fonts.TitleFont.MeasureString("SCORE").X) * 0.5f;

				title = new TextControl(Fonts.TitleFont, new Vector2(x, scorePanel.Position.Y), Color.White, "SCORE");
				scorePanel.AddChild(title);

				x = (ScreenManager.GraphicsDevice.Viewport.Width - Fonts.HeaderFont.MeasureString(AppContext.PlayData.Score.ToString()).X) * 0.5f;

				title = new TextControl(Fonts.HeaderFont, new Vector2(x, title.Position.Y + 30), Color.White, AppContext.PlayData.Score.ToString());
				scorePanel.AddChild(title);

				x = (ScreenManager.GraphicsDevice.Viewport.Width - Fonts.TitleFont.MeasureString("HI-SCORE").X) * 0.5f;

				title = new TextControl(Fonts.TitleFont, new Vector2(x, title.Position.Y + 80), Color.White, "HI-SCORE");
				scorePanel.AddChild(title);

				string hiScoreText;

				// Camouflage mode keeps its own high score, so the best score shown depends on the
				// current mode.
				if (AppContext.GameMode == GameMode.Camouflage)
					hiScoreText = AppContext.GameData.CamoHiScore.ToString();
				else
					hiScoreText = AppContext.GameData.HiScore.ToString();

				x = (ScreenManager.GraphicsDevice.Viewport.Width - Fonts.HeaderFont.MeasureString(hiScoreText).X) * 0.5f;

				title = new TextControl(Fonts.HeaderFont, new Vector2(x, title.Position.Y + 30), Color.White, hiScoreText);
				scorePanel.AddChild(title);

				// The three buttons sit 120 pixels below the high-score text, at x 80, 200 and
				// 320.
				ImageButtonControl btn = new ImageButtonControl(BitGame.RestartButton, new Vector2(80, title.Position.Y + 120));
				btn.Touch += new EventHandler<EventArgs>(restartButton_Touch);
				scorePanel.AddChild(btn);

				btn = new ImageButtonControl(BitGame.ScoreButton, new Vector2(200, title.Position.Y + 120));
				btn.Touch += new EventHandler<EventArgs>(leaderboardButton_Touch);
				scorePanel.AddChild(btn);

				btn = new ImageButtonControl(BitGame.ShareButton, new Vector2(320, title.Position.Y + 120));
				btn.Touch += new EventHandler<EventArgs>(shareButton_Touch);
				scorePanel.AddChild(btn);

				scorePanel.Alpha = TransitionAlpha;

				MenuControls.Add(scorePanel);
			}
		}

		public override void Unload()
		{
			GC.Collect();
		}

		protected override void OnCancel()
		{
			// Closes the gameplay screen underneath as well, then slides the header out and brings
			// back the main menu panels that were reversed when the menu was left.
			ScreenManager.GetScreenByType(typeof(GameplayScreen)).ExitScreen();
			ReverseTransition();
			ExitScreen();
			MainMenuScreen.BeginTransition();
		}

		public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
		{
			// The header follows the screen's fade each frame, since it is not in MenuControls.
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
			header.ReverseTransition = true;
			header.TransitionOn = true;
		}

		#endregion

		#region Handle Input

		protected void restartButton_Touch(object sender, EventArgs e)
		{
			if (AppContext.GameData.Sound)
				SoundManager.PlaySound("sfx_click");

			ScreenManager.GetScreenByType(typeof(GameplayScreen)).ExitScreen();
			ExitScreen();
			ScreenManager.AddScreen(new GameplayScreen(), PlayerIndex.One);
		}

		protected void leaderboardButton_Touch(object sender, EventArgs e)
		{
			if (AppContext.GameData.Sound)
				SoundManager.PlaySound("sfx_click");

			ScreenManager.GetScreenByType(typeof(GameplayScreen)).ExitScreen();
			ExitScreen();
			ScreenManager.AddScreen(new LeaderboardScreen(), PlayerIndex.One);
		}

		protected void shareButton_Touch(object sender, EventArgs e)
        {
            if (AppContext.GameData.Sound)
                SoundManager.PlaySound("sfx_click");

            ShareLinkTask share = new ShareLinkTask();
            share.Title = "Let's play PIXEL BOUNCE";
			share.LinkUri = new Uri(DeepLinkHelper.BuildApplicationDeepLink(), UriKind.Absolute);
			share.Message = string.Format("I scored {0} points on #PixelBounce", AppContext.PlayData.Score);
			share.Show();
		}
		#endregion

	}
}
