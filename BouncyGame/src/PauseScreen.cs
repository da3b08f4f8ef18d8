/*
 * Shows a pause popup over the game with a "Pause" label and two buttons. One resumes by
 * cancelling this screen; the other closes both the gameplay screen and this one and brings the
 * main menu panels back in.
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
	class PauseScreen : MenuScreen
	{
		public PauseScreen() : base(String.Empty)
		{
			IsPopup = true;

			EnabledGestures = GestureType.Tap;
		}

		public override void Activate(bool instancePreserved)
		{
			if (!instancePreserved)
			{
				if (!BitGame.ContentLoaded)
					BitGame.LoadGameContent();

				float x = (ScreenManager.GraphicsDevice.Viewport.Width - Fonts.HeaderFont.MeasureString("Pause").X) * 0.5f;

				TextControl pauseText = new TextControl(Fonts.HeaderFont, new Vector2(x, 150), Color.White, "Pause");
				pauseText.Alpha = TransitionAlpha;

				MenuControls.Add(pauseText);

				Panel buttonsPanel = new Panel(new Vector2(0, 350), new Vector2(480, 80));

				// The resume button reuses the restart button texture.
				ImageButtonControl resumeButton = new ImageButtonControl(BitGame.RestartButton, new Vector2(140, 350));
				resumeButton.Alpha = TransitionAlpha;
				resumeButton.Touch += new EventHandler<EventArgs>(resumeButton_Tapped);
				buttonsPanel.AddChild(resumeButton);

				ImageButtonControl exitButton = new ImageButtonControl(BitGame.HomeButton, new Vector2(260, 350));
				exitButton.Alpha = TransitionAlpha;
				exitButton.Touch += new EventHandler<EventArgs>(exitButton_Tapped);
				buttonsPanel.AddChild(exitButton);

				MenuControls.Add(buttonsPanel);
			}
		}

		void resumeButton_Tapped(object sender, EventArgs e)
		{
			if (AppContext.GameData.Sound)
				SoundManager.PlaySound("sfx_click");

			OnCancel();
		}

		void exitButton_Tapped(object sender, EventArgs e)
		{
			if (AppContext.GameData.Sound)
				SoundManager.PlaySound("sfx_click");

			// Leaving to the menu also closes the gameplay screen and does not restore the
			// previous game status.
			ScreenManager.GetScreenByType(typeof(GameplayScreen)).ExitScreen();
			ExitScreen();
			MainMenuScreen.BeginTransition();
		}

		protected override void OnCancel()
		{
			// Restores the game status from PreviousGameStatus before closing; the resume button
			// also comes through here.
			AppContext.PlayData.CurrentGameStatus = AppContext.PlayData.PreviousGameStatus;

			ExitScreen();
			base.OnCancel();
		}
	}
}
