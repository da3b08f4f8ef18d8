/*
 * Owns the list of GameScreens, whose last entry is the top. Each Update copies the list, updates
 * the screens from the top down, gives input only to the first screen that is on or turning on,
 * and tells the screens below whether they are covered. Draw then renders every visible screen
 * from the bottom up. Deactivate writes the stack's screen types and players to isolated storage,
 * and Activate(false) reads that file once, deletes it and rebuilds the screens through the
 * IScreenFactory service.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.IsolatedStorage;
using System.Xml.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using Bouncy.Library;

namespace Bouncy.Game
{
    /// <summary>
    /// Keeps the stack of screens: updates them top down, gives the frame's input to the top
    /// active screen and draws them bottom up. Deactivate saves the stack, Activate(false)
    /// rebuilds it after the process was ended.
    /// </summary>
    public class ScreenManager : DrawableGameComponent
    {
        const string StateFileName = "ScreenManager.xml";

        readonly List<GameScreen> screens = new List<GameScreen>();
        /// <summary>
        /// Working copy for one Update; a screen removed mid-frame is also taken out of this copy,
        /// so it is not updated after its removal.
        /// </summary>
        readonly List<GameScreen> screensToUpdate = new List<GameScreen>();
        readonly InputState input = new InputState();
        Texture2D blankTexture;
        /// <summary>
        /// Set after base.Initialize, which runs LoadContent for a DrawableGameComponent; screens
        /// added before that point are activated in LoadContent, and later ones in AddScreen.
        /// </summary>
        bool isInitialized;

        public SpriteBatch SpriteBatch;

        public ScreenManager(Microsoft.Xna.Framework.Game game)
            : base(game)
        {
        }

        public DrawableGameComponent AdGameComponent { get; set; }

        public override void Initialize()
        {
            base.Initialize();
            isInitialized = true;
        }

        protected override void LoadContent()
        {
            SpriteBatch = new SpriteBatch(GraphicsDevice);
            blankTexture = new Texture2D(GraphicsDevice, 1, 1);
            // A single white pixel, tinted and stretched, lets FadeBackBufferToBlack fill any
            // rectangle.
            blankTexture.SetData(new[] { Color.White });
            UpdateViewportSize();

            foreach (GameScreen screen in screens)
                screen.Activate(false);
        }

        protected override void UnloadContent()
        {
            foreach (GameScreen screen in screens)
                screen.Unload();
        }

        void UpdateViewportSize()
        {
            Utility.ViewportWidth = GraphicsDevice.Viewport.Width;
            Utility.ViewportHeight = GraphicsDevice.Viewport.Height;
        }

        public override void Update(GameTime gameTime)
        {
            UpdateViewportSize();
            PridavexHandler.DispatchEvents();
            if (screens.Count > 0)
                TouchPanel.EnabledGestures = screens[screens.Count - 1].EnabledGestures;
            input.Update();

            screensToUpdate.Clear();
            screensToUpdate.AddRange(screens);

            bool otherScreenHasFocus = false;
            bool coveredByOtherScreen = false;

            while (screensToUpdate.Count > 0)
            {
                // Taken from the end of the copy, so the top screen is updated first.
                GameScreen screen = screensToUpdate[screensToUpdate.Count - 1];
                screensToUpdate.RemoveAt(screensToUpdate.Count - 1);

                screen.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

                if (screen.ScreenState == ScreenState.TransitionOn || screen.ScreenState == ScreenState.Active)
                {
                    // Only the first screen that is on or turning on gets input; every screen
                    // below it is told that another screen has focus.
                    if (!otherScreenHasFocus)
                    {
                        screen.HandleInput(gameTime, input);
                        otherScreenHasFocus = true;
                    }

                    // A popup leaves the screens beneath it uncovered, so they keep drawing behind
                    // it.
                    if (!screen.IsPopup)
                        coveredByOtherScreen = true;
                }
            }
        }

        public override void Draw(GameTime gameTime)
        {
            // Drawing over a copy lets a screen add or remove screens in its Draw without breaking
            // the loop.
            foreach (GameScreen screen in screens.ToArray())
            {
                if (screen.ScreenState != ScreenState.Hidden)
                    screen.Draw(gameTime);
            }
        }

        public void AddScreen(GameScreen screen, PlayerIndex? controllingPlayer)
        {
            screen.ControllingPlayer = controllingPlayer;
            screen.ScreenManager = this;
            screen.IsExiting = false;
            // Before initialization, activation is left to LoadContent.
            if (isInitialized)
                screen.Activate(false);
            screens.Add(screen);
        }

        public void RemoveScreen(GameScreen screen)
        {
            screensToUpdate.Remove(screen);
            // Unload runs only when the screen was in the list and content has been loaded, so a
            // second removal does nothing.
            if (screens.Remove(screen) && isInitialized)
                screen.Unload();
        }

        public GameScreen[] GetScreens()
        {
            return screens.ToArray();
        }

        public GameScreen GetScreenByType(Type type)
        {
            return screens.Find(screen => screen.GetType() == type);
        }

        /// <summary>
        /// Draws black over the whole screen, alpha 0 (clear) to 1 (black).
        /// </summary>
        public void FadeBackBufferToBlack(float alpha)
        {
            SpriteBatch.Begin();
            // Multiplying Color.Black by alpha scales all of its channels, so 0.5 gives a
            // half-transparent black under premultiplied blending.
            SpriteBatch.Draw(blankTexture, GraphicsDevice.Viewport.Bounds, Color.Black * alpha);
            SpriteBatch.End();
        }

        /// <summary>
        /// Deactivates every screen, then saves the type and controlling player of each screen
        /// that is not exiting.
        /// </summary>
        public void Deactivate()
        {
            XElement root = new XElement("ScreenManager");
            foreach (GameScreen screen in screens.ToArray())
            {
                screen.Deactivate();
                // Screens that are already exiting are deactivated but not saved, so they do not
                // come back.
                if (!screen.IsExiting)
                    root.Add(new XElement("GameScreen",
                        new XAttribute("Type", screen.GetType().AssemblyQualifiedName),
                        new XAttribute("ControllingPlayer", screen.ControllingPlayer.ToString())));
            }

            using (IsolatedStorageFile storage = IsolatedStorageFile.GetUserStoreForAssembly())
            using (Stream stream = storage.CreateFile(StateFileName))
                root.Save(stream);
        }

        /// <summary>
        /// A preserved instance only reactivates its screens. Otherwise the saved stack is built
        /// again through the IScreenFactory service; false when nothing was saved.
        /// </summary>
        public bool Activate(bool instancePreserved)
        {
            if (instancePreserved)
            {
                foreach (GameScreen screen in screens.ToArray())
                    screen.Activate(true);
                return true;
            }

            XElement root;
            using (IsolatedStorageFile storage = IsolatedStorageFile.GetUserStoreForAssembly())
            {
                if (!storage.FileExists(StateFileName))
                    return false;
                using (Stream stream = storage.OpenFile(StateFileName, FileMode.Open, FileAccess.Read))
                    root = XElement.Load(stream);
                // The file is deleted once read, so a later launch does not rebuild the same stack
                // again.
                storage.DeleteFile(StateFileName);
            }

            IScreenFactory factory = (IScreenFactory)Game.Services.GetService(typeof(IScreenFactory));
            int count = 0;
            foreach (XElement element in root.Elements("GameScreen"))
            {
                string player = element.Attribute("ControllingPlayer").Value;
                AddScreen(factory.CreateScreen(Type.GetType(element.Attribute("Type").Value)),
                    player.Length == 0 ? (PlayerIndex?)null : (PlayerIndex)Enum.Parse(typeof(PlayerIndex), player));
                count++;
            }
            // False when the file held no screens, just as when nothing was saved.
            return count > 0;
        }
    }
}
