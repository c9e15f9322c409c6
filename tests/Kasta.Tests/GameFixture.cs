using System;
using System.Collections.Concurrent;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Kasta.Tests
{
    /// <summary>
    /// Game1 with its Update open to the tests.
    /// </summary>
    public class Harness : Game1
    {
        public void Step()
        {
            Update(new GameTime());
        }
    }

    /// <summary>
    /// The one Game1 of the test run, on a thread of its own: MonoGame's graphics calls must come
    /// from the thread that made the window, so every test runs its body through Run.
    /// </summary>
    public sealed class GameFixture : IDisposable
    {
        public const float Frame = 1f / 60;
        public static readonly KeyboardState None = new KeyboardState();
        readonly BlockingCollection<Action> work = new BlockingCollection<Action>();
        public Harness Game1;

        public GameFixture()
        {
            new Thread(() =>
            {
                foreach (Action action in work.GetConsumingEnumerable()) action();
            }) { IsBackground = true }.Start();
            Run(() =>
            {
                Game1 = new Harness();
                Game1.RunOneFrame();
            });
        }

        public void Run(Action action)
        {
            ExceptionDispatchInfo error = null;
            using (ManualResetEventSlim done = new ManualResetEventSlim())
            {
                work.Add(() =>
                {
                    try { action(); }
                    catch (Exception e) { error = ExceptionDispatchInfo.Capture(e); }
                    done.Set();
                });
                done.Wait();
            }
            error?.Throw();
        }

        /// <summary>
        /// A level loaded and started as Game1 starts it on Enter.
        /// </summary>
        internal Game NewGame()
        {
            Game game = new Game();
            game.Load(Game1.Content);
            game.player.alive = true;
            game.resetLevel();
            return game;
        }

        /// <summary>
        /// Draws the level into a 1280x720 target and returns the colour at (x, y).
        /// </summary>
        internal Color Pixel(Game game, int x, int y)
        {
            GraphicsDevice device = Game1.GraphicsDevice;
            using (RenderTarget2D target = new RenderTarget2D(device, 1280, 720))
            using (SpriteBatch batch = new SpriteBatch(device))
            {
                device.SetRenderTarget(target);
                device.Clear(Color.Black);
                batch.Begin();
                game.Draw(batch);
                batch.End();
                device.SetRenderTarget(null);
                Color[] pixel = new Color[1];
                target.GetData(0, new Rectangle(x, y, 1, 1), pixel, 0, 1);
                return pixel[0];
            }
        }

        /// <summary>
        /// Reads a private field of the game's own classes.
        /// </summary>
        public static T Field<T>(object owner, string name)
        {
            for (Type type = owner.GetType(); ; type = type.BaseType)
            {
                FieldInfo field = type.GetField(name, BindingFlags.NonPublic | BindingFlags.Instance);
                if (field != null) return (T)field.GetValue(owner);
            }
        }

        public void Dispose()
        {
            Run(() => Game1.Dispose());
            work.CompleteAdding();
        }
    }
}
