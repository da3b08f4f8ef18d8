/*
 * Shows an online leaderboard that PridavexHandler loads asynchronously, with toggles for classic
 * or shuriken mode and for 24-hour or all-time scores. Activate builds the controls, subscribes to
 * the handler's success and failure events and requests the first page. Each success response
 * appends one row panel per user, stacked downward from lastPositionY. If a finished load did not
 * include the current user, Update sends a single find-me request, whose rows land below the first
 * page. Every filter change clears the rows, resets the y position and reloads with findMe set
 * again.
 */
using System;
using System.Collections.Generic;
using Bouncy.Engine.Data;
using Bouncy.Library;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;

namespace Bouncy.Game
{
    class LeaderboardScreen : MenuScreen
    {
        private Panel panelLeaderboardItems;
        private ContentManager content;
        private Texture2D background;
        private float lastPositionY;
        private GameMode scoreMode;
        private bool isLoading;
        private bool showLoading;
        private bool userScoreLoaded;
        private bool findMe;
        /// <summary>
        /// Reads MenuControls[2], which is checkbox24hr given the add order in Activate; the [0],
        /// [1], [4] and [5] lookups elsewhere rely on the same order.
        /// </summary>
        private bool Is24hr
        {
            get
            {
                return (MenuControls[2] as CheckboxControl).BooleanState;
            }
        }

        /// <summary>
        /// Empty means no error; Update and Draw also treat whitespace-only text as no error.
        /// </summary>
        private string errorMessage = string.Empty;

        public LeaderboardScreen()
            : base("Leaderboard")
        {
            // These formatter settings are global to PridavexHandler, so they stay in force after
            // this screen closes.
            PridavexHandler.ScoreFormatter.MinorScoreType = MinorScoreFormat.None;
            // "{0:D}" prints integer scores as plain decimal digits.
            PridavexHandler.ScoreFormatter.ScoreDataFormat = "{0:D}";
            PridavexHandler.ScoreFormatter.MinorScoreDataFormat = "{0:D}";
            SkipControlTransition = true;
            EnabledGestures = GestureType.Tap;
        }

        public override void Activate(bool instancePreserved)
        {
            if (!instancePreserved)
            {
                // Created only once, so a later Activate reuses the same manager that Unload
                // releases.
                if (content == null)
                    content = new ContentManager(ScreenManager.Game.Services, "Content");

                // Loads the shared game content on demand if it is not loaded yet.
                if (!BitGame.ContentLoaded)
                {
                    BitGame.LoadGameContent();
                }

                background = content.Load<Texture2D>("FadedBackground");
                // Classic starts checked and arcade unchecked, matching scoreMode = Classic below.
                // scoreModeButton_Touch uses UserData to tell them apart, and any value other than
                // "classic" selects ShurikenOnly.
                CheckboxControl classic = new CheckboxControl(content.Load<Texture2D>(@"Buttons\ClassicModeOn"), content.Load<Texture2D>(@"Buttons\ClassicMode"), new Vector2(15, 65), true);
                classic.UserData = "classic";
                classic.Touch += new EventHandler<EventArgs>(scoreModeButton_Touch);
                classic.Alpha = TransitionAlpha;
                MenuControls.Add(classic);

                CheckboxControl arcade = new CheckboxControl(content.Load<Texture2D>(@"Buttons\ArcadeModeOn"), content.Load<Texture2D>(@"Buttons\ArcadeMode"), new Vector2(265, 65), false);
                arcade.UserData = "shuriken";
                arcade.Touch += new EventHandler<EventArgs>(scoreModeButton_Touch);
                arcade.Alpha = TransitionAlpha;
                MenuControls.Add(arcade);

                // Rows are placed in absolute coordinates starting at this panel's top, y 175.
                panelLeaderboardItems = new Panel(new Vector2(0, 175), new Vector2(480, 575));
                lastPositionY = panelLeaderboardItems.Position.Y;

                // Starts true, so the first load is the 24-hour board, matching the "Last 24hr"
                // label.
                CheckboxControl checkbox24hr = new CheckboxControl(content.Load<Texture2D>(@"Buttons\BackButton"), content.Load<Texture2D>(@"Buttons\NextButton"), new Vector2(417, 120), true);
                checkbox24hr.Touch += new EventHandler<EventArgs>(modeButton_Touch);
                checkbox24hr.Alpha = TransitionAlpha;
                MenuControls.Add(checkbox24hr);

                ImageButtonControl profile = new ImageButtonControl(content.Load<Texture2D>(@"Buttons\ProfileButton"), new Vector2(30, 653));
                profile.Touch+=new EventHandler<EventArgs>(profileButton_Touch);
                profile.Alpha = TransitionAlpha;
                MenuControls.Add(profile);

                TextControl textControl = new TextControl(Fonts.InfoFont, new Vector2(15, 125), Color.White, "Last 24hr");
                textControl.Alpha = TransitionAlpha;
                MenuControls.Add(textControl);

                MenuControls.Add(panelLeaderboardItems);

                scoreMode = GameMode.Classic;

                // Unload detaches these handlers, so a closed screen gets no more responses.
                PridavexHandler.OnScoresLoadSuccessResponse += new PridavexHandler.ScoresLoadSuccess(PridavexHandler_OnScoresLoadSuccessResponse);
                PridavexHandler.OnScoresLoadFailResponse += new PridavexHandler.ScoresLoadFailed(PridavexHandler_OnScoresLoadFailResponse);
                LoadScores(checkbox24hr.BooleanState);
                // Set after the request so that Update sends a find-me request once this load
                // finishes without the user in it.
                findMe = true;
            }
        }

        private void LoadScores(bool load24Scores)
        {
            // Classic maps to leaderboard id 0, and every other mode maps to 1.
            uint modeID = scoreMode == GameMode.Classic ? 0 : (uint)1;

            PridavexHandler.LoadLeaderboard(modeID, load24Scores);

            // isLoading holds back the find-me request, showLoading shows "Loading...", and
            // userScoreLoaded is reset so the user is looked for in the new results.
            isLoading = true;
            showLoading = true;
            userScoreLoaded = false;
        }

        void PridavexHandler_OnScoresLoadFailResponse(bool wasCancelled)
        {
            // Marking the user as loaded keeps Update from sending a find-me request after a
            // failure; cancellation and failure are handled the same way.
            showLoading = isLoading = false;
            userScoreLoaded = true;
            errorMessage = "    We are unable" + Environment.NewLine + "to load leaderboard";
        }

        void PridavexHandler_OnScoresLoadSuccessResponse(List<PridaVexUser> scores)
        {
            errorMessage = string.Empty;
            // Continues from the last row's y, so a find-me response is appended below the rows
            // already shown rather than replacing them.
            float posY = lastPositionY;

            foreach (var user in scores)
            {
                // Finding the current username among the rows marks the user as shown, which
                // suppresses the find-me request.
                if (!userScoreLoaded && user.Username == BitGame.Username)
                {
                    userScoreLoaded = true;
                }

                panelLeaderboardItems.AddChild(CreateLeaderboardEntryControl(user, ref posY));
            }
            showLoading = isLoading = false;

            // Counts every row in the panel, so an empty find-me response after a non-empty first
            // page shows no message.
            if (panelLeaderboardItems.Children.Count == 0)
            {
                errorMessage = "No score available";
            }

            // Stores the next free y for the next response.
            lastPositionY = posY;
        }

        private Panel CreateLeaderboardEntryControl(PridaVexUser user, ref float positionY)
        {
            Color color = Color.White;

            // Each row is 460 by 28 at x 10. Rank is drawn at x 15, the name at x 80 and the score
            // right-aligned.
            Panel controlPanel = new Panel(new Vector2(10, positionY), new Vector2(460, 28));

            controlPanel.AddChild(new TextControl(Fonts.ScoreFont, new Vector2(15, controlPanel.Position.Y), color, user.Rank.ToString()));
            controlPanel.AddChild(new TextControl(Fonts.ScoreFont, new Vector2(80, controlPanel.Position.Y), color, user.Username));
            // Example: a score measuring 60 px gives x = 10 + 460 - 65 = 405, so the text ends at
            // 465, 5 px inside the row's right edge at 470.
            float x = 10 + controlPanel.Size.X - (5 + Fonts.ScoreFont.MeasureString(user.Score).X);
            controlPanel.AddChild(new TextControl(Fonts.ScoreFont, new Vector2(x, controlPanel.Position.Y), color, user.Score));

            // Advances by the row height plus 1, so rows step 29 px: 175, 204, 233, and so on.
            positionY = controlPanel.Position.Y + controlPanel.Size.Y + 1;

            return controlPanel;
        }

        public override void Unload()
        {
            content.Unload();
            // Detaching both handlers stops a closed screen from receiving later responses.
            PridavexHandler.OnScoresLoadSuccessResponse -= PridavexHandler_OnScoresLoadSuccessResponse;
            PridavexHandler.OnScoresLoadFailResponse -= PridavexHandler_OnScoresLoadFailResponse;
        }

        #region Handle Input

        protected override void OnCancel()
        {
            ExitScreen();
            MainMenuScreen.BeginTransition();
        }

        #endregion

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            // Fires once per load cycle, and only when no request is in flight, the user was not
            // among the results, findMe is pending and no error is set. Setting isLoading blocks a
            // second request until a response clears it.
            if (!isLoading && !userScoreLoaded && findMe && string.IsNullOrWhiteSpace(errorMessage))
            {
                findMe = false;
                isLoading = true;
                // Leaves a 2 px gap between the first page and the find-me rows.
                lastPositionY += 2;
                uint modeID = scoreMode == GameMode.Classic ? 0 : (uint)1;
                PridavexHandler.Leaderboard_FindMe(modeID, Is24hr);
            }
        }

        public override void Draw(GameTime gameTime)
        {
            ScreenManager.SpriteBatch.Begin();
            ScreenManager.SpriteBatch.Draw(background, Vector2.Zero, Color.White * TransitionAlpha);
            ScreenManager.SpriteBatch.End();

            // The background is drawn first so the controls render over it.
            base.Draw(gameTime);

            // The loading text takes precedence, so an error only shows once no load is pending.
            if (showLoading)
            {
                ScreenManager.SpriteBatch.Begin();
                Fonts.DrawCenteredText(ScreenManager.SpriteBatch, Fonts.InfoFont, "Loading...", ScreenManager.GraphicsDevice.Viewport, Color.White * TransitionAlpha);
                ScreenManager.SpriteBatch.End();
            }
            else if (!string.IsNullOrWhiteSpace(errorMessage))
            {
                ScreenManager.SpriteBatch.Begin();
                Fonts.DrawCenteredText(ScreenManager.SpriteBatch, Fonts.InfoFont, errorMessage, ScreenManager.GraphicsDevice.Viewport, Color.White * TransitionAlpha);
                ScreenManager.SpriteBatch.End();
            }
        }

        private void scoreModeButton_Touch(object sender, EventArgs e)
        {
            string modeType = (sender as CheckboxControl).UserData as string;

            (MenuControls[5] as Panel).Children.Clear();
            lastPositionY = panelLeaderboardItems.Position.Y;

            if (modeType == "classic")
            {
                scoreMode = GameMode.Classic;
                LoadScores(Is24hr);
                findMe = true;
                (MenuControls[0] as CheckboxControl).BooleanState = true;// enabled
                (MenuControls[1] as CheckboxControl).BooleanState = false;// disabled
            }
            else
            {
                scoreMode = GameMode.ShurikenOnly;
                LoadScores(Is24hr);
                findMe = true;
                (MenuControls[0] as CheckboxControl).BooleanState = false;// disabled
                (MenuControls[1] as CheckboxControl).BooleanState = true;// enabled
            }
        }

        private void modeButton_Touch(object sender, EventArgs e)
        {
            (MenuControls[4] as TextControl).Text = Is24hr ? "Last 24hr" : "All Time Best";

            (MenuControls[5] as Panel).Children.Clear();
            lastPositionY = panelLeaderboardItems.Position.Y;
            LoadScores(Is24hr);
            findMe = true;
        }

        private void profileButton_Touch(object sender, EventArgs e)
        {
            if (AppContext.GameData.Sound)
                SoundManager.PlaySound("sfx_click");

            ProfileScreen screen = new ProfileScreen();
            // Lets the profile screen ask this screen to reload after changes made there.
            screen.ReloadScores += new EventHandler<EventArgs>(profileScreen_ReloadScores);
            ScreenManager.AddScreen(screen, PlayerIndex.One);
        }

        void profileScreen_ReloadScores(object sender, EventArgs e)
        {
            // Same reset and reload as a filter change, keeping the current mode and time range.
            lastPositionY = panelLeaderboardItems.Position.Y;
            (MenuControls[5] as Panel).Children.Clear();
            LoadScores(Is24hr);
            findMe = true;
        }
    }
}
