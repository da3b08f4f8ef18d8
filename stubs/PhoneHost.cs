// Stand-in for the phone host: raises PhoneApplicationService's lifecycle events from the MonoGame game
// (first Update, window focus, exit), keeps State in a tombstone file while deactivated, and feeds
// TouchPanel from the left mouse button, which DesktopGL never does.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;
using Microsoft.Phone.Shell;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;

namespace Bouncy.Host
{
    public class PhoneHost : GameComponent
    {
        const int MouseTouchId = 1;

        // MonoGame 3.8.3: internal static void TouchPanel.AddEvent(int id, TouchLocationState state, Vector2 position),
        // position in window pixels, scaled to DisplayWidth/Height.
        static readonly MethodInfo addEvent = typeof(TouchPanel).GetMethod("AddEvent", BindingFlags.NonPublic | BindingFlags.Static,
            null, new[] { typeof(int), typeof(TouchLocationState), typeof(Vector2) }, null);

        static readonly JsonSerializerOptions jsonOptions = new JsonSerializerOptions { IncludeFields = true };

        /// <summary>
        /// Where State is kept while the game is deactivated; BOUNCY_TOMBSTONE overrides the default.
        /// </summary>
        public static string TombstonePath { get; set; } = Environment.GetEnvironmentVariable("BOUNCY_TOMBSTONE")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Bouncy", "tombstone.json");

        bool started, deactivated, closed, mouseDown;
        Vector2 mousePosition;

        public PhoneHost(Game game)
            : base(game)
        {
            // The phone's full screen is a window of the game's size on a desktop.
            ((GraphicsDeviceManager)game.Services.GetService(typeof(IGraphicsDeviceManager))).IsFullScreen = false;
            game.Deactivated += Game_Deactivated;
            game.Activated += Game_Activated;
            game.Exiting += Game_Exiting;
        }

        public override void Update(GameTime gameTime)
        {
            SetDisplaySize();

            if (!started)
            {
                started = true;
                if (File.Exists(TombstonePath))
                {
                    RestoreState();
                    File.Delete(TombstonePath);
                    PhoneApplicationService.Current.OnActivated(false);
                }
                else
                {
                    PhoneApplicationService.Current.OnLaunching();
                }
            }

            MouseState mouse = Mouse.GetState();
            Rectangle window = Game.Window.ClientBounds;
            Vector2 position = new Vector2(mouse.X, mouse.Y);
            bool down = mouse.LeftButton == ButtonState.Pressed && mouse.X >= 0 && mouse.Y >= 0 && mouse.X < window.Width && mouse.Y < window.Height;

            if (down && !mouseDown)
                AddEvent(MouseTouchId, TouchLocationState.Pressed, position);
            else if (down && position != mousePosition)
                AddEvent(MouseTouchId, TouchLocationState.Moved, position);
            else if (!down && mouseDown)
                AddEvent(MouseTouchId, TouchLocationState.Released, position);

            mouseDown = down;
            mousePosition = position;

            base.Update(gameTime);
        }

        /// <summary>
        /// Feeds one touch event as a finger would, at a position in back buffer pixels (the game's coordinates).
        /// </summary>
        public void Touch(int id, TouchLocationState state, Vector2 position)
        {
            SetDisplaySize();
            Rectangle window = Game.Window.ClientBounds;
            AddEvent(id, state, position * new Vector2((float)window.Width / TouchPanel.DisplayWidth, (float)window.Height / TouchPanel.DisplayHeight));
        }

        static void AddEvent(int id, TouchLocationState state, Vector2 windowPosition)
        {
            addEvent.Invoke(null, new object[] { id, state, windowPosition });
        }

        void SetDisplaySize()
        {
            PresentationParameters pp = Game.GraphicsDevice.PresentationParameters;
            TouchPanel.DisplayWidth = pp.BackBufferWidth;
            TouchPanel.DisplayHeight = pp.BackBufferHeight;
        }

        void Game_Deactivated(object sender, EventArgs e)
        {
            if (!started || deactivated || closed)
                return;
            deactivated = true;
            PhoneApplicationService.Current.OnDeactivated();
            SaveState();
            Freeze(true);
        }

        void Game_Activated(object sender, EventArgs e)
        {
            if (!deactivated)
                return;
            deactivated = false;
            Freeze(false);
            PhoneApplicationService.Current.OnActivated(true);
            DeleteTombstone();
        }

        void Game_Exiting(object sender, EventArgs e)
        {
            closed = true;
            PhoneApplicationService.Current.OnClosing();
            DeleteTombstone();
        }

        // A deactivated phone app is dormant: the game's other components stop updating until it is activated.
        void Freeze(bool dormant)
        {
            foreach (IGameComponent component in Game.Components)
                if (component != this && component is GameComponent updated)
                    updated.Enabled = !dormant;
        }

        static void DeleteTombstone()
        {
            if (File.Exists(TombstonePath))
                File.Delete(TombstonePath);
        }

        // Each entry is kept as its assembly-qualified type name and its JSON.
        void SaveState()
        {
            Dictionary<string, string[]> entries = new Dictionary<string, string[]>();
            foreach (KeyValuePair<string, object> entry in PhoneApplicationService.Current.State)
            {
                Type type = entry.Value.GetType();
                entries[entry.Key] = new[] { type.AssemblyQualifiedName, JsonSerializer.Serialize(entry.Value, type, jsonOptions) };
            }
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(TombstonePath)));
            File.WriteAllText(TombstonePath, JsonSerializer.Serialize(entries));
        }

        void RestoreState()
        {
            Dictionary<string, string[]> entries = JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(TombstonePath));
            foreach (KeyValuePair<string, string[]> entry in entries)
                PhoneApplicationService.Current.State[entry.Key] = JsonSerializer.Deserialize(entry.Value[1], Type.GetType(entry.Value[0], true), jsonOptions);
        }
    }
}
