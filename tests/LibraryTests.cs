/*
 * Exercises the game's helper libraries one rule per test: movie frame stepping, a button prompt
 * that stops when its button is pressed, particle expiry and restart, and a body-part explosion
 * running to rest. Each test runs inside GameRun.OnGameThread with a fresh GameRun, so a real
 * GraphicsDevice and ContentManager exist.
 */
using System;
using System.Collections;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using MonkeyPartSplatter;
using MonkeyPoop;
using ParticleEffects;
using WelleLix;
using Xunit;

namespace HighStakesMonkeyFight.Tests
{
    /// <summary>
    /// The parts the game builds on, each doing its rule once, with the game's device and content.
    /// </summary>
    public class LibraryTests
    {
        /// <summary>
        /// Builds a GameTime from total and elapsed milliseconds. Elapsed defaults to 40, so each
        /// plain At call advances an update by 40 ms.
        /// </summary>
        static GameTime At(double milliseconds, double elapsed = 40)
        {
            return new GameTime(TimeSpan.FromMilliseconds(milliseconds), TimeSpan.FromMilliseconds(elapsed));
        }

        [Fact]
        public void MovieInstanceStepsAFrameAnIntervalAndEndsAfterTheLastRow()
        {
            GameRun.OnGameThread(() =>
            {
                using (GameRun run = new GameRun())
                {
                    Texture2D sheet = new Texture2D(run.Game.GraphicsDevice, 90, 40);
                    // A 90 by 40 sheet split into 9 columns and 4 rows gives 10 by 10 frames, 36
                    // in all.
                    MovieInstance movie = new MovieInstance(9, 4, ref sheet, true);
                    movie.Activate(new Vector2(300, 300));
                    movie.Update(At(0));
                    // After the first update the source has moved from the first frame to the
                    // second one, at x 10 on row 0.
                    Assert.Equal(new Rectangle(10, 0, 10, 10), movie.sourceRect);
                    // Together with the first update these make 35 updates, which reach the last
                    // frame without finishing. The 36th update below steps past it and sets done.
                    for (int i = 1; i < 35; i++)
                        movie.Update(At(0));
                    Assert.False(movie.done);
                    movie.Update(At(0));
                    Assert.True(movie.done);
                }
            });
        }

        [Fact]
        public void ButtonAnimationPulsesUntilItsButtonIsPressed()
        {
            GameRun.OnGameThread(() =>
            {
                using (GameRun run = new GameRun())
                {
                    Texture2D sheet = new Texture2D(run.Game.GraphicsDevice, 1600, 1200);
                    ButtonAnimation prompt = new ButtonAnimation(Buttons.A, ref sheet);
                    prompt.Activate(new Vector2(200, 200));
                    prompt.Update(At(0, 70), new GamePadState());
                    Assert.Equal(200, prompt.Get<Rectangle>("Source").Y);
                    Assert.True(prompt.InUse);
                    // This GamePadState has both sticks and both triggers at rest and only A held,
                    // which ends the prompt.
                    prompt.Update(At(0, 10), new GamePadState(Vector2.Zero, Vector2.Zero, 0, 0, Buttons.A));
                    Assert.False(prompt.InUse);
                }
            });
        }

        [Fact]
        public void ParticlesExpireAndAnActiveEmitterRestartsThem()
        {
            GameRun.OnGameThread(() =>
            {
                using (GameRun run = new GameRun())
                {
                    GameTime start = At(1);
                    ParticleEmitter emitter = new ParticleEmitter(run.Game.Content, ref start, new Vector2(100, 100));
                    emitter.Update(run.Game.Content, ref start);
                    // The emitter's private particle list is read through the Reflect extension.
                    // The first entry is kept so its state can be checked after later updates.
                    object particle = ((IList)emitter.Get<object>("particle"))[0];
                    Assert.True(((Particle)particle).Active);

                    GameTime late = At(700);
                    // At 700 ms total, the particle started at 1 ms has expired and is inactive.
                    emitter.Update(run.Game.Content, ref late);
                    Assert.False(((Particle)particle).Active);
                    // Re-activating the emitter makes the next update, at 800 ms, start the same
                    // particle again.
                    emitter.Active = true;
                    GameTime later = At(800);
                    emitter.Update(run.Game.Content, ref later);
                    Assert.True(((Particle)particle).Active);
                }
            });
        }

        [Fact]
        public void BodyPartExplosionPartsFlyLeaveBloodAndComeToRest()
        {
            GameRun.OnGameThread(() =>
            {
                using (GameRun run = new GameRun())
                {
                    Texture2D parts = new Texture2D(run.Game.GraphicsDevice, 96, 96);
                    Texture2D blood = new Texture2D(run.Game.GraphicsDevice, 96, 96);
                    BodyPartExplosion explosion = new BodyPartExplosion();
                    explosion.Load(ref parts, ref blood, 3, 3, 3, 3, 5);
                    Assert.True(explosion.Done);
                    explosion.Activate(new Vector2(400, 400), 1f);
                    Assert.False(explosion.Done);
                    // The loop is bounded at 1000 updates, so an explosion that never settles
                    // fails the assert instead of hanging.
                    for (int i = 0; i < 1000 && !explosion.Done; i++)
                        explosion.Update();
                    Assert.True(explosion.Done);
                    // Only Update was called, and Drawn is expected to stay false without a draw.
                    Assert.False(explosion.Drawn);
                }
            });
        }
    }
}
