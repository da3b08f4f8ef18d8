/*
 * Sets up the game and its lifecycle, and holds the static helpers that the screens share. The
 * constructor reads the assembly version, starts analytics, configures a full-screen 480x800
 * portrait device, and registers the screen factory and ScreenManager. It also initialises sound
 * and the leaderboard handler and subscribes to the phone's launch, activate, deactivate and close
 * events. Launching, or an activation the ScreenManager cannot restore, loads the shared content
 * and pushes the background and main-menu screens. Screens check ContentLoaded and call
 * LoadGameContent themselves when it is false, then use the static textures and launcher helpers.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

using System.Reflection;
using com.mtiks.winmobile;

using Bouncy.Library;
using Microsoft.Xna.Framework.GamerServices;
using System.Windows;

using Microsoft.Phone.Shell;
using Microsoft.Phone.Tasks;
using System.Threading.Tasks;

namespace Bouncy.Game
{
    /// <summary>
    /// This is the main type for your game.
    /// </summary>
    public class BitGame : Microsoft.Xna.Framework.Game
    {
        #region Constant(s)

        /// <summary>
        /// Shared title text for the game.
        /// </summary>
        public const string GAME_TITLE = "PIXEL BOUNCE";

        #endregion

        #region Field(s)

        GraphicsDeviceManager graphics;

        // Helps to display screens and manage them.
        ScreenManager screenManager;

        ScreenFactory screenFactory;

        #endregion

        #region Propert(y/ies)

        /// <summary>
        /// The same object as the game's Content, exposed statically so LoadGameContent and the
        /// screens can load through it without a game instance.
        /// </summary>
        public static ContentManager GameContentManager { get; private set; }

        public static bool IsLoading
        {
            get;
            set;
        }

        public static bool IsSavingScore
        {
            get;
            set;
        }

        /// <summary>
        /// Set only at the end of LoadGameContent. Screens test it to decide whether they need to
        /// load the shared content themselves.
        /// </summary>
        public static bool ContentLoaded
        {
            get;
            set;
        }

        /// <summary>
        /// Holds the major.minor.build.revision text parsed in the constructor; the feedback email
        /// includes it.
        /// </summary>
        public static string GameVersion;

        #region Textures

        /// <summary>
        /// These are loaded once in LoadGameContent and shared by every screen that draws these
        /// buttons and the title panel.
        /// </summary>
        public static Texture2D HomeButton;
        public static Texture2D ScoreButton;
        public static Texture2D RestartButton;
        public static Texture2D ShareButton;

        public static Texture2D TitlePanel;

        #endregion

        #region Extended

        /// <summary>
        /// Gets the current user's username
        /// </summary>
        public static string Username
        {
            // Never null: empty when the Pridavex client is missing, the session isn't
            // authenticated, or the login is null.
            get
            {
                if (PridavexHandler.slClient != null)
                {
                    if (PridavexHandler.slClient.Session.IsAuthenticated)
                    {
                        return PridavexHandler.slClient.Session.User.Login ?? string.Empty;
                    }

                    // Not Authenticated
                    return string.Empty;
                }
                // Not loaded
                return string.Empty;
            }
        }

        /// <summary>
        /// Gets the current user's email
        /// </summary>
        public static string Email
        {
            // Has the same three empty-string outcomes as Username, so callers never receive null.
            get
            {
                if (PridavexHandler.slClient != null)
                {
                    if (PridavexHandler.slClient.Session.IsAuthenticated)
                    {
                        return PridavexHandler.slClient.Session.User.Email ?? string.Empty;
                    }

                    // Not Authenticated
                    return string.Empty;
                }
                // Not loaded
                return string.Empty;
            }
        }

        #endregion

        #endregion

        #region Constructor

        public BitGame()
        {
            #region Game Version
            // Version of the Game
            string[] assemblyName = Assembly.GetExecutingAssembly().FullName.Split(new char[] { '=' });
            string[] versionStr = assemblyName[1].Split(new char[] { ',' });
            Version ver = new Version(versionStr[0]);

            GameVersion = ver.ToString();
            #endregion

            #region mtiks Analytics

            // mTiks Analytics
            mtiks.Instance.Start("YOUR_MTIKS_APP_ID", Assembly.GetExecutingAssembly());

            #endregion

            GameContentManager = Content;
            Content.RootDirectory = "Content";
            GameContentManager.RootDirectory = "Content";

            graphics = new GraphicsDeviceManager(this);
            graphics.IsFullScreen = true;

            // portrait graphics device until rotation orientation are properly handled
            InitializePortraitGraphics();

            // A 6 ms target step asks for roughly 1000 / 6 ≈ 167 updates per second. While the app
            // is inactive it sleeps for a second between ticks.
            TargetElapsedTime = TimeSpan.FromMilliseconds(6);
            InactiveSleepTime = TimeSpan.FromSeconds(1);

            screenFactory = new ScreenFactory();
            // Registered before the ScreenManager is created, so the factory is available to
            // anything that later resolves IScreenFactory through Services.
            Services.AddService(typeof(IScreenFactory), screenFactory);

            // ScreenManager drives the display and update of all gameplay/menu screens
            screenManager = new ScreenManager(this);
            Components.Add(screenManager);

            // Initialize library
            SoundManager.Initialize(this);

            // Initialize pridavex
            PridavexHandler.Initialize("Pixel Bounce",
                "YOUR_PRIDAVEX_GAME_ID",
                "YOUR_PRIDAVEX_GAME_SECRET",
                "CVH",
                ver);
            // The submission result only flips AppContext.PlayData.ScoreSubmitted; nothing else is
            // notified here.
            PridavexHandler.OnScoreSubmittedResponse += new PridavexHandler.UserScoreSubmitted(PridavexHandler_OnScoreSubmittedResponse);

            // For handling application events:
            PhoneApplicationService.Current.Launching += new EventHandler<LaunchingEventArgs>(GameLaunching);
            PhoneApplicationService.Current.Activated += new EventHandler<ActivatedEventArgs>(GameActivated);
            PhoneApplicationService.Current.Deactivated += new EventHandler<DeactivatedEventArgs>(GameDeactivated);
            PhoneApplicationService.Current.Closing += new EventHandler<ClosingEventArgs>(GameClosing);

            // For catching unhandled exceptions:
            Application.Current.UnhandledException += new EventHandler<ApplicationUnhandledExceptionEventArgs>(GameUnhandledException);
        }

        #endregion

        #region Method(s)

        /// <summary>
        /// Allows the game to perform any initialization it needs to before starting to run.
        /// This is where it can query for any required services and load any non-graphic
        /// related content.  Calling base.Initialize will enumerate through any components
        /// and initialize them as well.
        /// </summary>
        protected override void Initialize()
        {
            // Ad setup is wrapped so that a failure is sent to analytics instead of stopping
            // startup. base.Initialize still runs, and the game continues without the ad component
            // if an earlier step threw.
            try
            {
                #region Load AdRotator

                AdRotatorXNA.AdRotatorXNAComponent.Initialize(this);

                // Places the ad at y = 720 in the 800-pixel-high portrait back buffer, sliding up
                // from below.
                AdRotatorXNA.AdRotatorXNAComponent.Current.AdPosition = new Vector2(0, 720);
                AdRotatorXNA.AdRotatorXNAComponent.Current.SlidingAdDirection = AdRotatorXNA.SlideDirection.DownToUp;
                AdRotatorXNA.AdRotatorXNAComponent.Current.DefaultSettingsFileUri = "AdSettings.xml";

                AdRotatorXNA.AdRotatorXNAComponent.Current.Enabled = true;
                Components.Add(AdRotatorXNA.AdRotatorXNAComponent.Current);

                // The ScreenManager keeps a reference to the ad component.
                screenManager.AdGameComponent = AdRotatorXNA.AdRotatorXNAComponent.Current;

                #endregion
            }
            catch (Exception ex)
            {
                mtiks.Instance.AddException(ex);
            }

            base.Initialize();
        }

        private void AddInitialScreens()
        {
            // Shared content is loaded before any screen is added, so the first screens can use
            // the fonts and textures right away.
            LoadGameContent();

            screenManager.AddScreen(new BackgroundScreen(), PlayerIndex.One);
            screenManager.AddScreen(new MainMenuScreen(), PlayerIndex.One);
        }

        /// <summary>
        /// Sets the game to use our default portrait orientation.
        /// </summary>
        private void InitializePortraitGraphics()
        {
            graphics.SupportedOrientations = DisplayOrientation.Portrait;
            graphics.PreferredBackBufferWidth = 480;
            graphics.PreferredBackBufferHeight = 800;
        }

        #region Event Method(s)

        private void GameLaunching(object sender, LaunchingEventArgs e)
        {
            AddInitialScreens();
        }

        private void GameActivated(object sender, ActivatedEventArgs e)
        {
            // Try to handle deactivation
            if (!screenManager.Activate(e.IsApplicationInstancePreserved))
            {
                // Failed, so kill screens and start fresh
                AddInitialScreens();
            }
        }

        private void GameDeactivated(object sender, DeactivatedEventArgs e)
        {
            // Screen state is handed to the ScreenManager before analytics stops.
            screenManager.Deactivate();

            // Stop mtiks Analytics
            mtiks.Instance.Stop();
        }

        private void GameClosing(object sender, ClosingEventArgs e)
        {
            // Saves the game data
            AppContext.Save();

            // Stop mtiks Analytics
            mtiks.Instance.Stop();
        }

        private void GameUnhandledException(object sender, ApplicationUnhandledExceptionEventArgs e)
        {
            // Reporting is guarded so that a failure while logging cannot raise a second exception
            // inside the handler; the inner exception is reported as a separate entry.
            try
            {
                mtiks.Instance.AddException(e.ExceptionObject);

                if (e.ExceptionObject.InnerException != null)
                    mtiks.Instance.AddException(e.ExceptionObject.InnerException);
            }
            catch { }
        }

        private void PridavexHandler_OnScoreSubmittedResponse(bool result)
        {
            AppContext.PlayData.ScoreSubmitted = result;
        }

        #endregion

        #region Static Method(s)

        public static void LoadGameContent()
        {
            // Set at the start of loading; nothing in this method clears it.
            IsLoading = true;

            // Initializes the database
            AppContext.Initialize();

            // Add to playcount
            AppContext.GameData.PlayCount += 1;
            
            Fonts.LoadContent(GameContentManager);

            // Audio
            List<string> se = new List<string>();
            se.Add("sfx_click");
            se.Add("sfx_point");
            se.Add("sfx_die");
            se.Add("sfx_swooshing");
            se.Add("sfx_move");

            // Registers the five effect names that screens play by name, such as "sfx_click"; the
            // second list passed is empty.
            SoundManager.LoadAudio(se, new List<string>());

            // Content
            HomeButton = GameContentManager.Load<Texture2D>(@"Buttons\HomeButton");
            RestartButton = GameContentManager.Load<Texture2D>(@"Buttons\RestartButton");
            ScoreButton = GameContentManager.Load<Texture2D>(@"Buttons\ScoreButton");
            ShareButton = GameContentManager.Load<Texture2D>(@"Buttons\ShareButton");

            TitlePanel = GameContentManager.Load<Texture2D>(@"TitlePanel");

            // Set last, so the flag turns true only after every font, sound and texture above has
            // loaded.
            ContentLoaded = true;
        }

        public static Task SubmitScoreAsync(int score, GameMode gameMode)
        {
            // Runs the submission on a background task so the caller is not blocked; the returned
            // Task lets a caller wait or chain work.
            return TaskEx.Run(() => AppContext.SubmitScore(score, gameMode));
        }

        public static void ShowBuyGame()
        {
            // No ContentIdentifier is set, so the Marketplace shows this application's own page.
            MarketplaceDetailTask marketplaceDetailTask = new MarketplaceDetailTask();
            marketplaceDetailTask.ContentType = MarketplaceContentType.Applications;
            marketplaceDetailTask.Show();
        }

        public static void ShowRateGame()
        {
            // The flags are saved before the review launcher opens, because launching a task sends
            // the app to the background.
            AppContext.GameData.RatePrompt = false;
            AppContext.GameData.Rated = true;
            AppContext.Save();

            MarketplaceReviewTask marketplaceReviewTask = new MarketplaceReviewTask();
            marketplaceReviewTask.Show();
        }

        public static void ShowEmailTask()
        {
            // open up email client
            EmailComposeTask emailComposeTask = new EmailComposeTask();
            emailComposeTask.To = "support@feedback.example";
            emailComposeTask.Subject = "PIXEL BOUNCE - User feedback";
            // Starts the body with two blank lines for the user's message, followed by a line with
            // the current GameVersion.
            emailComposeTask.Body = string.Format("{0}{0}Version: {1}",
                                    Environment.NewLine, GameVersion);
            emailComposeTask.Show();
        }

        public static void ShowFacebook()
        {
            WebBrowserTask webBrowserTask = new WebBrowserTask();
            webBrowserTask.Uri = new Uri("https://www.facebook.com/PixelBounceGame");
            webBrowserTask.Show();
        }
        #endregion

        #endregion
    }
}
