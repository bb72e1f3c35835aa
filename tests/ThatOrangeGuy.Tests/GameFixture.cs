using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using PelvaDex;
using Xunit;

namespace ThatOrangeGuy.Tests
{
    /// <summary>
    /// The real game, started once for the tests that need it the way Program starts it, on a thread
    /// of its own under the X display the tests run in. Keys reach it through X (xdotool) and the
    /// controller stand-in; the tests look at it from inside its own update.
    /// </summary>
    public sealed class GameFixture : IDisposable
    {
        private readonly ConcurrentQueue<Action> actions = new ConcurrentQueue<Action>();
        private readonly Thread thread;

        internal ThatOrangeGuyGame Game { get; private set; }

        /// <summary>
        /// The screens of the game's first update, and the beaten stations it had loaded by then.
        /// </summary>
        internal Type[] StartScreens { get; private set; }
        internal int[] StartProgress { get; private set; }

        public GameFixture()
        {
            // An earlier run's progress, saved and gone from memory: the start must load it.
            PlayerState.EraseData();
            PlayerState.CompletedLevels[0] = PlayerState.CompletedLevels[1] = 1;
            PlayerState.SaveData();
            Array.Clear(PlayerState.CompletedLevels, 0, 50);

            ManualResetEventSlim started = new ManualResetEventSlim();
            actions.Enqueue(() =>
            {
                StartScreens = Screens.Select(screen => screen.GetType()).ToArray();
                StartProgress = (int[])PlayerState.CompletedLevels.Clone();
            });
            thread = new Thread(() =>
            {
                Game = new ThatOrangeGuyGame();
                VirtualGamePad.Attach(Game);
                Game.Components.Add(new ActionPump(Game, actions));
                started.Set();
                Game.Run();
            });
            thread.IsBackground = true;
            thread.Start();
            started.Wait();
            WaitFor(() => Screens.Length > 0, 30);
            Xdotool("mousemove 960 540");
        }

        internal ScreenManager ScreenManager
        {
            get { return Game.Components.OfType<ScreenManager>().Single(); }
        }

        internal GameScreen[] Screens
        {
            get { return ScreenManager.GetScreens(); }
        }

        /// <summary>
        /// Runs the function inside the game's next update and hands back its result.
        /// </summary>
        internal T OnGame<T>(Func<T> function)
        {
            T result = default(T);
            Exception error = null;
            ManualResetEventSlim done = new ManualResetEventSlim();
            actions.Enqueue(() =>
            {
                try { result = function(); }
                catch (Exception e) { error = e; }
                done.Set();
            });
            if (!done.Wait(TimeSpan.FromSeconds(30)))
                throw new TimeoutException("The game did not update.");
            if (error != null)
                throw new Exception("On the game thread", error);
            return result;
        }

        internal void OnGame(Action action)
        {
            OnGame(() => { action(); return 0; });
        }

        /// <summary>
        /// Waits until the condition, checked inside the game's update, holds.
        /// </summary>
        internal void WaitFor(Func<bool> condition, double seconds = 20)
        {
            Stopwatch clock = Stopwatch.StartNew();
            while (!OnGame(condition))
            {
                if (clock.Elapsed.TotalSeconds > seconds)
                    throw new TimeoutException("The game never got there.");
                Thread.Sleep(50);
            }
        }

        /// <summary>
        /// Holds a key down for a while, as a player would.
        /// </summary>
        internal void Press(string key, int milliseconds = 150)
        {
            Down(key);
            Thread.Sleep(milliseconds);
            Up(key);
        }

        internal void Down(string key)
        {
            Send("keydown ", key, true);
        }

        internal void Up(string key)
        {
            Send("keyup ", key, false);
        }

        /// <summary>
        /// Sends the key, then waits until the game's keyboard shows it and the controller stand-in
        /// has moved with it, however slow the frames.
        /// </summary>
        private void Send(string action, string key, bool down)
        {
            Keys name = key == "Return" ? Keys.Enter : (Keys)Enum.Parse(typeof(Keys), key, true);
            GamePadState before = OnGame(() => GamePad.GetState(PlayerIndex.One));
            Xdotool(action + key);
            WaitFor(() => Keyboard.GetState().IsKeyDown(name) == down);
            WaitFor(() =>
            {
                GamePadState pad = GamePad.GetState(PlayerIndex.One);
                return pad.Buttons != before.Buttons || pad.DPad != before.DPad ||
                       pad.ThumbSticks != before.ThumbSticks || pad.Triggers != before.Triggers;
            });
        }

        /// <summary>
        /// The top screen of the given type other than the one named, once it takes input.
        /// </summary>
        internal T Top<T>(GameScreen other = null) where T : GameScreen
        {
            T screen = null;
            WaitFor(() => (screen = Screens.LastOrDefault() as T) != null && screen != other && screen.IsActive);
            return screen;
        }

        /// <summary>
        /// Reads a private field of one of the game's objects.
        /// </summary>
        internal static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(owner);
        }

        private static void Xdotool(string arguments)
        {
            using (Process process = Process.Start(new ProcessStartInfo("xdotool", arguments) { UseShellExecute = false }))
                process.WaitForExit();
        }

        public void Dispose()
        {
            OnGame(() => Game.Exit());
            thread.Join(TimeSpan.FromSeconds(10));
        }

        /// <summary>
        /// Runs the tests' actions inside the game's update.
        /// </summary>
        private class ActionPump : GameComponent
        {
            private readonly ConcurrentQueue<Action> queue;

            public ActionPump(Game game, ConcurrentQueue<Action> queue)
                : base(game)
            {
                this.queue = queue;
            }

            public override void Update(GameTime gameTime)
            {
                Action action;
                while (queue.TryDequeue(out action))
                    action();
            }
        }
    }

    /// <summary>
    /// Tests that share the one game run one at a time.
    /// </summary>
    [CollectionDefinition("Game")]
    public class GameCollection : ICollectionFixture<GameFixture>
    {
    }
}
