using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using CustomAvatarAnimationSample;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace HighStakesMonkeyFight.Tests
{
    /// <summary>
    /// Runs the real game a frame at a time on one thread, the one MonoGame takes for its UI
    /// thread, with keys held through MonoGame's own keyboard state.
    /// </summary>
    sealed class GameRun : IDisposable
    {
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
        static readonly BlockingCollection<Action> work = new BlockingCollection<Action>();
        static readonly Action pumpUiThread = (Action)typeof(Game).Assembly
            .GetType("Microsoft.Xna.Framework.Threading").GetMethod("Run", Any).CreateDelegate(typeof(Action));

        static GameRun()
        {
            Thread ui = new Thread(() => { foreach (Action action in work.GetConsumingEnumerable()) action(); });
            ui.IsBackground = true;
            ui.Start();
        }

        /// <summary>
        /// Runs the test body on the game's thread and rethrows what it throws.
        /// </summary>
        public static void OnGameThread(Action body)
        {
            ExceptionDispatchInfo failure = null;
            using (ManualResetEventSlim done = new ManualResetEventSlim())
            {
                work.Add(() =>
                {
                    try { body(); }
                    catch (Exception e) { failure = ExceptionDispatchInfo.Capture(e); }
                    finally { done.Set(); }
                });
                done.Wait();
            }
            if (failure != null)
                failure.Throw();
        }

        public readonly CustomAvatarAnimationSampleGame Game = new CustomAvatarAnimationSampleGame();
        public readonly string StorageRoot;
        readonly List<Keys> keys;

        /// <summary>
        /// A new game whose storage lives under storageRoot, a fresh folder when none is given.
        /// The trial mode and signed-in gamers are reset for each game.
        /// </summary>
        public GameRun(bool trial = true, string storageRoot = null)
        {
            StorageRoot = storageRoot ?? Directory.CreateTempSubdirectory("monkeyfight").FullName;
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", StorageRoot);
            Guide.IsTrialMode = trial;
            Gamer.SignOutAll();
            Game.IsFixedTimeStep = false;
            Frame();
            keys = (List<Keys>)typeof(Keyboard).GetField("_keys", Any).GetValue(null);
        }

        public void Frame(params Keys[] held)
        {
            if (keys != null)
            {
                keys.Clear();
                keys.AddRange(held);
            }
            Game.RunOneFrame();
            pumpUiThread();
        }

        /// <summary>
        /// One frame with the key down, then one with it up.
        /// </summary>
        public void Press(Keys key)
        {
            Frame(key);
            Frame();
        }

        /// <summary>
        /// Steps frames until the condition holds, failing after a bound.
        /// </summary>
        public void Until(Func<bool> condition, int maxFrames = 2000)
        {
            for (int i = 0; i < maxFrames && !condition(); i++)
                Frame();
            Xunit.Assert.True(condition(), "the game never reached the expected state");
        }

        /// <summary>
        /// Waits for the intro to finish loading, presses Enter and lets the transition end on the
        /// main menu.
        /// </summary>
        public void ToMenu()
        {
            Until(() => Get<bool>("EverythingLoaded"));
            Press(Keys.Enter);
            Until(() => !Get<bool>("TransitionActive"));
            Xunit.Assert.Equal("Menu", State);
        }

        public string State { get { return Get<object>("CurrentGameState").ToString(); } }

        public T Get<T>(string field) { return Game.Get<T>(field); }

        public void Set(string field, object value) { Game.Set(field, value); }

        public object Call(string method, params object[] args)
        {
            return typeof(CustomAvatarAnimationSampleGame).GetMethod(method, Any, null, Array.ConvertAll(args, a => a.GetType()), null)
                .Invoke(Game, args);
        }

        /// <summary>
        /// Sets the pad state the game's update reads, for the game's own methods called next.
        /// </summary>
        public void Pad(GamePadState state)
        {
            Set("LGS", Get<GamePadState>("GS"));
            Set("GS", state);
        }

        /// <summary>
        /// Lets the loading thread finish first, since it needs the game's device.
        /// </summary>
        public void Dispose()
        {
            Until(() => Get<bool>("EverythingLoaded"));
            Game.Dispose();
        }
    }
}
