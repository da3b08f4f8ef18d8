/*
 * Shows the player's leaderboard login and email in two text boxes and sends edits to
 * PridavexHandler when Save is tapped. The constructor opens a session and loads the profile if
 * needed, and subscribes to the handler's update-response event; Unload removes that subscription.
 * The username and email fields start from BitGame's current values and are replaced, trimmed,
 * when each text box raises Touch. Both the validation prompt and the server response use Guide
 * message boxes, with isGuideVisible making sure only one is requested at a time.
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
    /// <summary>
    /// Profile screen for editing the leaderboard login and email. Saving sends both to
    /// PridavexHandler, and its response is shown in a message box.
    /// </summary>
    internal class ProfileScreen : MenuScreen
    {
        #region Field(s)

        private ContentManager content;

        /// <summary>
        /// These start as the authenticated user's values, or empty strings, and hold whatever the
        /// text boxes contained at their last Touch.
        /// </summary>
        private string username;
        private string email;

        /// <summary>
        /// Guide can show only one message box at a time and throws if asked for a second, so each
        /// request checks and sets this flag, and each callback clears it.
        /// </summary>
        private bool isGuideVisible;

        #endregion

        #region Propert(y/ies)

        #endregion

        #region Constructor

        public ProfileScreen()
            : base("Profile")
        {
            // Starts the session...
            if (!PridavexHandler.IsSessionOpen())
                PridavexHandler.Authenticate();

            // Loads the user profile...
            if (!PridavexHandler.ProfileLoaded)
                PridavexHandler.LoadProfile();

            // Attaches to the event...
            PridavexHandler.OnUserInformationChangeResponse += new PridavexHandler.UserInformationChange(PridavexHandler_OnUserInformationChangeResponse);

            EnabledGestures = GestureType.Tap;

            // Sets SkipControlTransition to true for this screen.
            SkipControlTransition = true;
        }

        #endregion

        #region Method(s)

        #region Public Method(s)

        public override void Activate(bool instancePreserved)
        {
            if (!instancePreserved)
            {
                if (content == null)
                    content = new ContentManager(ScreenManager.Game.Services, "Content");

                if (!BitGame.ContentLoaded)
                    BitGame.LoadGameContent();

                #region Setup positions

                float x;

                Microsoft.Xna.Framework.Graphics.Viewport vp = ScreenManager.GraphicsDevice.Viewport;

                #endregion

                // Both reads return empty strings, never null, so the later Trim calls are safe
                // from the start.
                username = BitGame.Username;
                email = BitGame.Email;

                // Username
                Panel panelProfile = new Panel(
                    new Vector2(0, 120),
                    new Vector2(480, 250)
                    );

                Panel usernameContainer = new Panel(
                    new Vector2(0, 150),
                    new Vector2(480, 120)
                    );

                x = (vp.Width - Fonts.InfoFont.MeasureString("Username:").X) * 0.5f;

                TextControl usernameTitle = new TextControl(
                    Fonts.InfoFont,
                    new Vector2(x, 140),
                    Color.White,
                    "Username:"
                    );

                Texture2D textboxTexture = content.Load<Texture2D>("Textbox");

                vp = ScreenManager.GraphicsDevice.Viewport;
                // Each text box is centred using the texture's width. For example, a 480-wide
                // viewport and a 300-wide texture give x = 90.
                x = (vp.Width - textboxTexture.Width) * 0.5f;

                TextBox tboxUsername = new TextBox(
                    content.Load<Texture2D>("Textbox"),
                    Fonts.ExtraFont,
                    new Vector2(x, 190),
                    Color.White,
                    username);
                tboxUsername.ModalTitle = "Edit username";
                tboxUsername.ModalMessage = "Enter a new username";
                tboxUsername.Touch += new EventHandler<EventArgs>(tboxUsername_Touch);

                usernameContainer.AddChild(usernameTitle);
                usernameContainer.AddChild(tboxUsername);

                panelProfile.AddChild(usernameContainer);

                // Email
                Panel panelEmail = new Panel(
                    new Vector2(50, 290),
                    new Vector2(480, 120)
                    );

                vp = ScreenManager.GraphicsDevice.Viewport;
                x = (vp.Width - Fonts.InfoFont.MeasureString("Email:").X) * 0.5f;

                TextControl emailTitle = new TextControl(
                    Fonts.InfoFont,
                    new Vector2(x, 290),
                    Color.White,
                    "Email:"
                    );

                x = (ScreenManager.GraphicsDevice.Viewport.Width - textboxTexture.Width) * 0.5f;

                TextBox tboxEmail = new TextBox(
                    content.Load<Texture2D>("Textbox"),
                    Fonts.ExtraFont,
                    new Vector2(x, 340),
                    Color.White,
                    email);
                tboxEmail.ModalTitle = "Edit email";
                tboxEmail.ModalMessage = "Enter a new email";
                tboxEmail.Touch += new EventHandler<EventArgs>(tboxEmail_Touch);

                panelEmail.AddChild(emailTitle);
                panelEmail.AddChild(tboxEmail);

                panelProfile.AddChild(panelEmail);

                // Save button
                ImageButtonControl btnSave = new ImageButtonControl(
                    content.Load<Texture2D>("Buttons\\SaveButton"),
                    new Vector2(30, 440));
                btnSave.Touch += new EventHandler<EventArgs>(saveButton_Touch);

                panelProfile.AddChild(btnSave);

                // Only the panel and the badge get TransitionAlpha, copied at creation time.
                panelProfile.Alpha = TransitionAlpha;

                MenuControls.Add(panelProfile);

                // Pridavex
                MenuControls.Add(new ImageControl(
                    content.Load<Texture2D>("PridavexBadge"),
                    new Vector2(20, 650))
                    {
                        Alpha = TransitionAlpha
                    });
            }
        }

        private void tboxEmail_Touch(object sender, EventArgs e)
        {
            // Reads Text when the box raises Touch and trims it.
            email = (sender as TextBox).Text.Trim();
        }

        private void tboxUsername_Touch(object sender, EventArgs e)
        {
            username = (sender as TextBox).Text.Trim();
        }

        private void saveButton_Touch(object sender, EventArgs e)
        {
            // The error prompt appears only when both fields are blank. If just one is filled,
            // both values are sent, so the blank one is submitted as an empty string.
            if (String.IsNullOrWhiteSpace(username) && String.IsNullOrWhiteSpace(email))
            {
                // A tap while a message box is already open is ignored.
                if (!isGuideVisible)
                {
                    isGuideVisible = true;

                    string message = "No username or email entered!";
                    Guide.BeginShowMessageBox("No Information",
                            message,
                            new string[] { "Ok" },
                            0,
                            MessageBoxIcon.Error,
                            delegate(IAsyncResult async)
                            {
                                // The flag is cleared only after EndShowMessageBox completes,
                                // which allows the next message box to be shown.
                                if (async.IsCompleted)
                                {
                                    Guide.EndShowMessageBox(async);
                                    isGuideVisible = false;
                                }
                            }, null);
                }
            }
            else
            {
                if (AppContext.GameData.Sound)
                    SoundManager.PlaySound("sfx_click");

                // The outcome comes back through OnUserInformationChangeResponse rather than from
                // this call.
                PridavexHandler.UpdateLoginAndEmail(username.Trim(), email.Trim());
            }
        }

        private void PridavexHandler_OnUserInformationChangeResponse(bool result, string message)
        {
            // If a message box is already open, the response is dropped without being shown.
            if (!isGuideVisible)
            {
                isGuideVisible = true;

                if (!result)
                {
                    // On failure the handler's message is shown on a second line under the fixed
                    // notice.
                    string messageNotice = "We were unable to update your profile!" + Environment.NewLine + message;
                    Guide.BeginShowMessageBox("Update Failed",
                        messageNotice,
                        new string[] { "Ok" },
                        0,
                        MessageBoxIcon.Error,
                        delegate(IAsyncResult async)
                        {
                            if (async.IsCompleted)
                            {
                                Guide.EndShowMessageBox(async);
                                isGuideVisible = false;
                            }
                        }, null);
                }
                else
                {
                    string messageNotice = "Your pridavex information has been updated.";
                    Guide.BeginShowMessageBox("Update Successful",
                        messageNotice,
                        new string[] { "OK" },
                        0,
                        MessageBoxIcon.None,
                        delegate(IAsyncResult async)
                        {
                            if (async.IsCompleted)
                            {
                                Guide.EndShowMessageBox(async);
                                isGuideVisible = false;
                            }
                        }, null);
                }
            }
        }

        public override void Unload()
        {
            content.Unload();
            // Content is released and the static event subscription from the constructor is
            // removed; without it, a later response would still call this screen's handler.
            PridavexHandler.OnUserInformationChangeResponse -= PridavexHandler_OnUserInformationChangeResponse;
        }

        #endregion

        #region Protected Method(s)

        protected override void OnCancel()
        {
            // ReloadScores is raised before the screen exits, so a subscriber can refresh scores
            // after a possible profile change. The null check covers the case where nothing has
            // subscribed.
            if (ReloadScores != null)
                ReloadScores(this, EventArgs.Empty);

            ExitScreen();
        }

        #endregion

        #endregion

        #region Event(s)

        public event EventHandler<EventArgs> ReloadScores;

        #endregion
    }
}
