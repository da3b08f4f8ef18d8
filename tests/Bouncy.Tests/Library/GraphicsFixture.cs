using System;
using System.Collections.Concurrent;
using System.Runtime.ExceptionServices;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Bouncy.Tests
{
    /// <summary>
    /// MonoGame binds its GL context to the thread that made the game, so every graphics call of
    /// the tests runs on one thread of its own (under xvfb).
    /// </summary>
    public static class Gfx
    {
        static readonly BlockingCollection<Action> work = new BlockingCollection<Action>();
        static Microsoft.Xna.Framework.Game game;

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
                    try { result = func(); }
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

        public static Texture2D Texture(int width, int height)
        {
            return Run(() =>
            {
                if (game == null)
                {
                    game = new Microsoft.Xna.Framework.Game();
                    new GraphicsDeviceManager(game);
                    game.RunOneFrame();
                }
                return new Texture2D(game.GraphicsDevice, width, height);
            });
        }
    }
}
