using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using Bouncy.Game;
using Bouncy.Host;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using Xunit;

// The game, the SDK's dispatcher and the prompts' standard input are shared by the whole process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Bouncy.Tests
{
    /// <summary>
    /// The one BitGame of the test run (under xvfb), as Program starts it. MonoGame binds its GL
    /// context to the thread that made the game, so every call on it runs on one thread of its own.
    /// </summary>
    public static class Gfx
    {
        static readonly BlockingCollection<Action> work = new BlockingCollection<Action>();
        static int touchId = 10;

        public static BitGame Game;
        public static PhoneHost Host;
        public static ScreenManager Screens;
        /// <summary>
        /// The screens right after Launching.
        /// </summary>
        public static string[] Launched;

        static Gfx()
        {
            var thread = new Thread(() => { foreach (var action in work.GetConsumingEnumerable()) action(); });
            thread.IsBackground = true;
            thread.Start();
        }

        public static T Run<T>(Func<T> func)
        {
            T result = default(T);
            ExceptionDispatchInfo error = null;
            using (var done = new ManualResetEventSlim())
            {
                work.Add(() =>
                {
                    try
                    {
                        Start();
                        result = func();
                    }
                    catch (Exception e) { error = ExceptionDispatchInfo.Capture(e); }
                    done.Set();
                });
                done.Wait();
            }
            if (error != null) error.Throw();
            return result;
        }

        public static void Run(Action action)
        {
            Run(() => { action(); return 0; });
        }

        static void Start()
        {
            if (Game != null) return;
            // Prompts read no answer unless a test gives one.
            Console.SetIn(new StringReader(""));
            PhoneHost.TombstonePath = Path.Combine(Path.GetTempPath(), "bouncy-tests-" + Environment.ProcessId + ".json");
            Game = new BitGame();
            Host = new PhoneHost(Game);
            Game.Components.Add(Host);
            Game.InactiveSleepTime = TimeSpan.Zero;
            Screens = Game.Components.OfType<ScreenManager>().First();
            Game.RunOneFrame();
            Launched = Names();
        }

        public static Texture2D Texture(int width, int height)
        {
            return Run(() => new Texture2D(Game.GraphicsDevice, width, height));
        }

        /// <summary>
        /// The objects that the named static events of a type still call.
        /// </summary>
        public static IEnumerable<object> Listeners(Type type, params string[] events)
        {
            return events.Select(name => (Delegate)type.GetField(name, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null))
                .Where(listeners => listeners != null).SelectMany(listeners => listeners.GetInvocationList()).Select(d => d.Target);
        }

        public static string[] Names()
        {
            return Screens.GetScreens().Select(s => s.GetType().Name).ToArray();
        }

        public static void Frames(int count)
        {
            for (int i = 0; i < count; i++)
                Game.RunOneFrame();
        }

        public static void Tap(float x, float y)
        {
            int id = touchId++;
            Host.Touch(id, TouchLocationState.Pressed, new Vector2(x, y));
            Frames(1);
            Host.Touch(id, TouchLocationState.Released, new Vector2(x, y));
            Frames(3);
        }

        /// <summary>
        /// Runs frames until done, for at most 500 frames.
        /// </summary>
        public static void Until(Func<bool> done)
        {
            for (int i = 0; i < 500 && !done(); i++)
            {
                Frames(1);
                Thread.Sleep(4);
            }
            Xunit.Assert.True(done());
        }

        /// <summary>
        /// The phone's Back button: Escape held for one frame.
        /// </summary>
        public static void Back()
        {
            var keys = (List<Keys>)typeof(Keyboard).GetField("_keys", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            keys.Add(Keys.Escape);
            Frames(1);
            keys.Remove(Keys.Escape);
            Frames(3);
        }

        /// <summary>
        /// Starts over at the main menu, as after Launching, and waits for its panels to slide in.
        /// </summary>
        public static void MainMenu()
        {
            foreach (var screen in Screens.GetScreens())
                Screens.RemoveScreen(screen);
            Screens.AddScreen(new BackgroundScreen(), PlayerIndex.One);
            Screens.AddScreen(new MainMenuScreen(), PlayerIndex.One);
            Frames(200);
        }
    }
}
