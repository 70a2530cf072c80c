/*
 * Runs one round of the bat-and-monkeys game, one frame at a time. UpdateGame calls the player,
 * avatar, camera, monkey, upgrade, poop and effect updates in a fixed order, then decides whether
 * the frame ends in a loss, a pause or a win. These methods share state through fields: the Play
 * record, the gamepad state GS, the random source RockRand, and the Monkeys, Poops,
 * DeflectedPoops, Upgrades and PartExplosions lists. Monkeys throw poops at the player, and a
 * well-timed swing either kills a touching monkey or bats poops back as deflected poops that kill
 * monkeys. DrawGame expects spriteBatch to be open when called; it closes the batch and opens it
 * again partway through, so the caller must end the batch afterwards.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using CustomAvatarAnimation;

namespace CustomAvatarAnimationSample
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public partial class CustomAvatarAnimationSampleGame : Microsoft.Xna.Framework.Game
    {
        /// <summary>
        /// Runs once per frame, before UpdateMonkeys. Play.Speed is only reset to DesiredSpeed at
        /// the very end, so a slowdown that UpdateMonkeys sets this frame moves the player at that
        /// speed on the next frame and is then overwritten.
        /// </summary>
        private void UpdatePlayer(GameTime gameTime)
        {
            // Eases the rumble 10% toward zero each frame. After a hit sets it to 1, it goes 0.9,
            // 0.81, 0.73 and so on.
            ControllerVibration = MathHelper.Lerp(ControllerVibration, 0, .1f);
            GamePad.SetVibration(firstPlayerIndex, ControllerVibration, ControllerVibration);
            // Uses the rotation left from the previous frame, since rotation is set further down.
            // The vector points opposite the facing: rotation pi/2 (facing right) gives (-1, 0).
            Play.Direction = new Vector2((float)Math.Sin(-Play.Rotation), (float)Math.Cos(Play.Rotation));

            // The overlay becomes more opaque as health drops. At full health the alpha is 0, at
            // half it is about 127, and at 0 it is 255. Health above MaxHealth (for example from
            // pickups) is clamped to 0 before the cast to byte.
            PlayerPoopOverlayAlpha = (byte)MathHelper.Clamp(255f - 255f * (Play.Health / Play.MaxHealth), 0f, 255f);
            
            // Cleared each frame and set again only while the stick is off centre.
            Moving = false;

            // SpeedCount counts the frames left on a speed pickup (400 from UpdateUpgrades). Once
            // it is spent, DesiredSpeed falls back to WeaponSpeed on every frame.
            if (Play.SpeedCount > 0)
                Play.SpeedCount--;
            else
                Play.DesiredSpeed = Play.WeaponSpeed;

            // Same countdown as above, but for the swing-length pickup; afterwards the weapon's
            // own swing length returns.
            if (Play.SwingSpeedCount > 0)
                Play.SwingSpeedCount--;
            else
                Play.SwingCountValue = Play.WeaponSwingCountValue;

            UpdateShield();

            // Y is negated because the thumbstick's Y grows upward while screen Y grows downward.
            // A stick held up-right at (0.7, 0.7) becomes (0.7, -0.7).
            Vector2 LeftStick = new Vector2(GS.ThumbSticks.Left.X, -GS.ThumbSticks.Left.Y);
            // Play.Speed here is still last frame's value, which may be the slowdown that
            // UpdateMonkeys applied.
            Play.Position += LeftStick * Play.Speed;
            // The point 200 pixels ahead along the stick. Monkeys at throwing range aim at it to
            // lead the player: at (400, 300) with the stick right, it is (600, 300).
            Play.MonkeyTarget = Play.Position + (LeftStick * 200f);
            
            if (GS.ThumbSticks.Left != Vector2.Zero)
            {
                
                Moving = true;
            }
            if (Moving == true)
            {
                // Resets the single shared trail at the player's position on every moving frame.
                AddBloodTrail(ref Play.Position, Play.Rotation);
            }

            // The loop keeps the last monkey for which the collision check succeeds, so with
            // several touching, the highest index wins. MonkeyIndex and ClosestMonkeyDistance are
            // reset to these starting values first.
            bool PlayerMonkeyCollision = false;
            MonkeyIndex = 200;
            ClosestMonkeyDistance = 1000;
            for (int i = 0; i < Monkeys.Count; i++)
            {
                if (CheckPlayerMonkeyCollision(i))
                {
                    MonkeyIndex = i;
                    PlayerMonkeyCollision = true;
                }
            }

            // While a monkey clings on, the stick is ignored and the player spins 0.3 radians per
            // frame. The clinging animation advances 2,000,000 ticks, which is 0.2 seconds, per
            // frame.
            if (MonkeyOnPlayer)
            {
                Play.Rotation = MathHelper.WrapAngle(Play.Rotation + .3f);
                MonkeyOnPlayerAnimation.Update(new TimeSpan(2000000), true);
            }
            else
            {
                // Faces the stick direction. With the stick centred this is Atan2(0, 0), which is
                // 0, so the player snaps to facing up.
                Play.Rotation = (float)Math.Atan2(LeftStick.X, -LeftStick.Y);
            }

            bool DeflectHit;

            // A new swing may start only after the last one has finished. Resetting PoopsDeflected
            // here lets each swing deflect up to two poops in UpdatePoops.
            if (Play.CanSwing)
            {
                if (CheckInput(Keys.Up) ||
                    CheckInput(Buttons.A) ||
                    CheckInput(Buttons.RightTrigger))
                {
                    Play.CanSwing = false;
                    Play.SwingCount = Play.SwingCountValue;
                    PoopsDeflected = 0;
                }
            }

            // Holds on exactly one frame per swing, the frame after it starts. That frame set
            // SwingCount to SwingCountValue and then decremented it at the end of the method. No
            // melee hit happens while a monkey is on the player.
            if ((Play.SwingCount == Play.SwingCountValue - 1) && !MonkeyOnPlayer)
            {
                DeflectHit = false;
                if (PlayerMonkeyCollision)
                {
                    // Turns the player half a turn from the angle of DesiredMonkeyDirection,
                    // wrapped and then shifted by a full turn.
                    Play.Rotation = MathHelper.TwoPi + MathHelper.WrapAngle((float)Math.Atan2(DesiredMonkeyDirection.X, -DesiredMonkeyDirection.Y) - MathHelper.Pi);
                    // The splatter must be started before RemoveAt, while Monkeys[MonkeyIndex]
                    // still refers to the struck monkey.
                    AddPartExplosion(ref Monkeys[MonkeyIndex].Position, Monkeys[MonkeyIndex].Scale); //splatter effects
                    Monkeys.RemoveAt(MonkeyIndex);
                    DeflectHit = true;
                    ActiveHit.Play(.5f, 0, 0);
                }
                if (!DeflectHit)
                {
                    // Next(2) returns 0 or 1, so one of the first two miss sounds plays.
                    ActiveMiss[RockRand.Next(2)].Play();
                }
            }
            // Decrements on every frame, swinging or not, so between swings the count keeps going
            // further below zero.
            Play.SwingCount--;
            // Uses integer halving. With SwingCountValue 20, counts 19 to 11 show the swing sprite
            // row and run the animation forward 0.1 s (1,000,000 ticks) per frame. Counts 10 and
            // below run it with false.
            if (Play.SwingCount > Play.SwingCountValue / 2)
            {
                Play.SourceRect.Y = Play.SwingRect.Y;
                SwingingAnimation.Update(new TimeSpan(1000000), true);
            }
            else
            {
                // The swing ends once the count passes below zero. While the player is idle, this
                // also repeats on every later frame, setting CanSwing and the sprite row again.
                if (Play.SwingCount < 0)
                {
                    Play.CanSwing = true;
                    Play.SourceRect.Y = 0;
                }
                SwingingAnimation.Update(new TimeSpan(1000000), false);
            }
            
            // Wraps the player to the opposite side of the play area after moving.
            CheckWorldPosition(ref Play.Position);

            Play.Speed = Play.DesiredSpeed;
        }

        /// <summary>
        /// Deflected poops are handled first, against the monkeys, and then monkey poops are
        /// handled against the player.
        /// </summary>
        private void UpdatePoops()
        {
            // Poops move, spin and age here; any that hit a monkey or run out of life are dropped,
            // and the next entry, which slides into index j, is processed next.
            for (int j = 0; j < DeflectedPoops.Count; j++)
            {
                // Moves PoopSpeed pixels per frame along the poop's fixed direction, spinning 0.1
                // radians per frame.
                DeflectedPoops[j].Position += DeflectedPoops[j].Direction * PoopSpeed;
                DeflectedPoops[j].Rotation += .1f;
                DeflectedPoops[j].lifeTime--;
                // Every monkey within 30 pixels of this poop is removed, so one deflected poop can
                // take out several monkeys in one frame. Setting lifeTime to -1 makes the check
                // below drop the poop.
                for (int k = 0; k < Monkeys.Count; k++)
                {
                    if (CheckMonkeyPoopCollision(k,j) == true)
                    {
                        AddPartExplosion(ref Monkeys[k].Position, Monkeys[k].Scale);
                        Monkeys.RemoveAt(k);
                        ActiveHit.Play(.5f, 0, 0);
                        DeflectedPoops[j].lifeTime = -1;
                    }
                }
                if (DeflectedPoops[j].lifeTime < 0)
                {
                    DeflectedPoops.RemoveAt(j);
                    j--;
                }
            }

            for (int i = 0; i < Poops.Count; i++)
            {
                Poops[i].Position += Poops[i].Direction * PoopSpeed;
                Poops[i].Rotation += .1f;
                Poops[i].lifeTime--;
                if (CheckPlayerPoopCollision(i) == true)
                {
                    // A hit becomes a deflection only while a swing is in progress (SwingCount
                    // above zero) and fewer than two poops have been deflected this swing.
                    // Otherwise the poop lands.
                    if (PoopsDeflected < 2 && Play.SwingCount > 0)
                    {
                        // If the stick is centred, normalizing a zero vector gives NaN, so the
                        // else branch runs instead. A stick that is held in any direction is used.
                        Vector2 desiredDirection = Vector2.Normalize(GS.ThumbSticks.Left);

                        if (GS.ThumbSticks.Left != Vector2.Zero)
                        {
                            // Converts stick Y to screen Y, as UpdatePlayer does for movement.
                            desiredDirection.Y *= -1;
                        }
                        else
                        {
                            // Play.Direction points opposite the facing, so negating it sends the
                            // poop where the player faces. At rotation pi/2, Direction is (-1, 0)
                            // and the poop flies along (1, 0).
                            desiredDirection = -Vector2.Normalize(Play.Direction);
                        }

                        DeflectedPoops.Add(new ThrownPoop(ref Poops[i].Position, ref desiredDirection));
                        PoopsDeflected++;
                        Poops.RemoveAt(i);
                    }
                    else
                    {
                        // Without a shield, a hit costs 5 health and never drops it below 0: 7
                        // becomes 2, then 2 becomes 0. Full rumble is set here and fades in
                        // UpdatePlayer. With a shield the poop only splatters.
                        if (!ShieldActive)
                        {
                            ControllerVibration = 1;
                            if (Play.Health > 4)
                                Play.Health -= 5f;
                            else
                                Play.Health = 0;
                            
                            ActivatePoopInstance(ref Poops[i].Position);
                            Poops.RemoveAt(i);
                        }
                        else
                        {
                            ActivatePoopInstance(ref Poops[i].Position);
                            Poops.RemoveAt(i);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The hit radius is 30 pixels plus the poop's origin X. An origin X of 16 gives a hit
        /// anywhere closer than 46 pixels.
        /// </summary>
        private bool CheckPlayerPoopCollision(int PoopIndex)
        {
            if (Vector2.Distance(Play.Position, Poops[PoopIndex].Position) 
                < 30f + Poops[PoopIndex].Origin.X)
                return true;

            return false;
        }

        /// <summary>
        /// Uses a fixed 30-pixel radius, whatever the monkey's scale.
        /// </summary>
        private bool CheckMonkeyPoopCollision(int Monkeyindex, int PoopIndex)
        {
            if (Vector2.Distance(Monkeys[Monkeyindex].Position, DeflectedPoops[PoopIndex].Position)
            < 30f)
                return true;

            return false;
        }

        /// <summary>
        /// Both kinds are drawn in the current batch with their own textures; deflected poops come
        /// second, so they overlap monkey poops.
        /// </summary>
        private void DrawPoops()
        {
            for (int i = 0; i < Poops.Count; i++)
            {
                spriteBatch.Draw(PoopImage, Poops[i].Position, null, Color.White, 
                    Poops[i].Rotation, Poops[i].Origin, 1f, SpriteEffects.None, 0f);
            }
            for (int j = 0; j < DeflectedPoops.Count; j++)
            {
                spriteBatch.Draw(DeflectedPoopImage, DeflectedPoops[j].Position, null, Color.White,
                    DeflectedPoops[j].Rotation, DeflectedPoops[j].Origin, 1f, SpriteEffects.None, 0f);
            }
        }

        /// <summary>
        /// Adds num monkeys, each built from the shared random source, the screen rectangle, its
        /// corner and the monkey texture.
        /// </summary>
        private void AddMonkeys(int num)
        {
            for (int n = 0; n < num; n++)
                Monkeys.Add(new Monkey(ref RockRand, ref ScreenTester.ScreenRectangle,
                    ref ScreenTester.UpLeft, ref MonkeyAnimationTexture, 3, 6));            
        }

        /// <summary>
        /// Wraps a position to the far side of the play area. The top limit sits 120 pixels below
        /// UpperScreenBound, and re-entry there is 100 pixels plus WorldEdgeOffset below it. A
        /// point past RightScreenBound moves to LeftScreenBound plus WorldEdgeOffset.
        /// </summary>
        private void CheckWorldPosition(ref Vector2 Pos)
        {
            if (Pos.Y < ScreenTester.UpperScreenBound + 120)
                Pos.Y = ScreenTester.LowerScreenBound - WorldEdgeOffset;

            if (Pos.Y > ScreenTester.LowerScreenBound)
                Pos.Y = ScreenTester.UpperScreenBound + 100 + WorldEdgeOffset;

            if (Pos.X > ScreenTester.RightScreenBound)
                Pos.X = ScreenTester.LeftScreenBound + WorldEdgeOffset;

            if (Pos.X < ScreenTester.LeftScreenBound)
                Pos.X = ScreenTester.RightScreenBound - WorldEdgeOffset;   
        }

        /// <summary>
        /// Sorts each monkey by distance into three bands scaled by its Scale. At scale 1, under
        /// 300 pixels it runs away, from 300 to 500 it stands and throws, and otherwise it chases.
        /// A distance of exactly 300 falls into the chase branch, since neither comparison holds.
        /// </summary>
        private void UpdateMonkeys()
        {
            UpdateMonkeyChatterSounds();
            float MonkeyDistancingSpeed = .5f;

            for (int i = 0; i < Monkeys.Count; i++)
            {
                if (Monkeys[i].Animation.CurrentAnimation == BasicAnimation.Animation.Running)
                {
                    // Running monkeys reset their own blood trail at their current spot each
                    // frame.
                    Monkeys[i].BloodTrail.Reset(ref Monkeys[i].Position, Monkeys[i].Rotation);
                }
                Monkeys[i].Animation.Update();
                // Both counters drop every frame; a negative value means a throw or a state change
                // is allowed.
                Monkeys[i].FireCount--;
                Monkeys[i].StateChangeCount--;

                float Distance;
                Distance = Vector2.Distance(Play.Position, Monkeys[i].Position);
                if (Distance < 300 * Monkeys[i].Scale)
                {
                    if (Monkeys[i].Animation.CurrentAnimation == BasicAnimation.Animation.Running)
                    {
                        // Sets the goal direction away from the player. The monkey moves along its
                        // current Direction, which only turns toward the goal at the end of the
                        // loop.
                        Monkeys[i].DesiredDirection = Monkeys[i].Position - Play.Position;
                        Monkeys[i].DesiredDirection.Normalize();
                        Monkeys[i].Position += Monkeys[i].Direction * Monkeys[i].Speed;
                    }
                    else
                    {
                        // A monkey that is not running starts running once its state counter runs
                        // out. It then holds that state for 20 frames before another switch.
                        if (Monkeys[i].StateChangeCount < 0)
                        {
                            Monkeys[i].Animation.ChangeAnimation(BasicAnimation.Animation.Running);
                            Monkeys[i].StateChangeCount = 20;
                        }
                    }
                    // Any monkey within 50 pixels sets the player's speed to 2. UpdatePlayer uses
                    // that value for its next move before resetting it.
                    if (Distance < 50)
                        Play.Speed = 2;
                }
                else
                {
                    if ((Distance > 300 * Monkeys[i].Scale) &&
                        (Distance < 500 * Monkeys[i].Scale))
                    {
                        // Aims at the point ahead of the player rather than at the player. The
                        // poop is launched along the current Direction, so throws lag behind while
                        // the monkey is still turning.
                        Monkeys[i].DesiredDirection = Play.MonkeyTarget - Monkeys[i].Position;
                        Monkeys[i].DesiredDirection.Normalize();
                        if (Monkeys[i].FireCount < 0)
                        {
                            Monkeys[i].Animation.ChangeAnimation(BasicAnimation.Animation.Throwing);
                            Poops.Add(new ThrownPoop(ref Monkeys[i].Position, ref Monkeys[i].Direction));
                            // Reloads the throw cooldown from the monkey's own value.
                            Monkeys[i].FireCount = Monkeys[i].FireCountValue;
                        }
                        else
                        {
                            // Between throws, a monkey that is running stops and stands, holding
                            // that for 20 frames.
                            if (Monkeys[i].Animation.CurrentAnimation == BasicAnimation.Animation.Running)
                            {
                                Monkeys[i].Animation.ChangeAnimation(BasicAnimation.Animation.Standing);
                                Monkeys[i].StateChangeCount = 20;
                            }
                        }
                    }
                    else 
                    {
                        if (Monkeys[i].Animation.CurrentAnimation == BasicAnimation.Animation.Running)
                        {
                            // Chasing: the goal is toward the player, and the monkey moves only
                            // while it is in its running animation.
                            Monkeys[i].DesiredDirection = Play.Position - Monkeys[i].Position;
                            Monkeys[i].DesiredDirection.Normalize();
                            Monkeys[i].Position += Monkeys[i].Direction * Monkeys[i].Speed;
                        }
                        else
                        {
                            if (Monkeys[i].StateChangeCount < 0)
                            {
                                Monkeys[i].Animation.ChangeAnimation(BasicAnimation.Animation.Running);
                                Monkeys[i].StateChangeCount = 20;
                            }
                        }
                    }
                    
                }

                // Turns 5% of the way toward the goal each frame, then normalizes. From (1, 0)
                // toward (0, 1), the lerp gives (0.95, 0.05), a turn of about 3 degrees. Rotation
                // uses the same Atan2(X, -Y) form as the player.
                Monkeys[i].Direction = Vector2.Normalize(
                    Vector2.Lerp(Monkeys[i].Direction, Monkeys[i].DesiredDirection, .05f));
                Monkeys[i].Rotation =
                    (float)Math.Atan2(Monkeys[i].Direction.X, -Monkeys[i].Direction.Y);

                
                //if any monkey is within a monkey scale away then bounce each monkey away
                for (int j = i; j < Monkeys.Count; j++)
                {
                    // Starting j at i and skipping i itself checks each pair once. Monkeys closer
                    // than twice origin X times monkey i's scale (64 pixels for origin X 32 at
                    // scale 1) are each pushed 0.5 pixels apart along the line between them.
                    if (i != j)
                    {
                        if (Vector2.Distance(Monkeys[i].Position, Monkeys[j].Position) < (Monkeys[i].Origin.X * 2) * Monkeys[i].Scale)
                        {
                            Vector2 Direction = Monkeys[j].Position - Monkeys[i].Position;
                            Direction.Normalize();
                            Monkeys[i].Position -= Direction * MonkeyDistancingSpeed;
                            Monkeys[j].Position += Direction * MonkeyDistancingSpeed;
                        }
                    }
                }

                // Wraps each monkey after it has moved and been separated.
                CheckWorldPosition(ref Monkeys[i].Position);
            }
        }

        /// <summary>
        /// Each monkey's current animation frame is drawn from the shared sheet with its own tint,
        /// rotation and scale.
        /// </summary>
        private void DrawMonkeys()
        {
            for (int i = 0; i < Monkeys.Count; i++)
            {
                spriteBatch.Draw(MonkeyAnimationTexture, Monkeys[i].Position, Monkeys[i].Animation.Source, Monkeys[i].MonkeyColor, Monkeys[i].Rotation,
                    Monkeys[i].Origin, Monkeys[i].Scale, SpriteEffects.None, 0f);
            }
        }

        private void LoadUpgrades()
        {
            UpgradeSprites = Content.Load<Texture2D>("UpgradeSprites");
        }

        private void ResetUpgrades()
        {
            Upgrades.Clear();
        }

        /// <summary>
        /// Picks one of six equal cases. Health takes cases 0, 3 and the default, giving it half of
        /// all draws, while SpeedPlus, SpeedMinus and Shield get one sixth each.
        /// </summary>
        private UpgradeItem.UpgradeType NewUpgrade()
        {
            switch (RockRand.Next(6))
            {
                case 0:
                    return UpgradeItem.UpgradeType.Health;
                case 1:
                    return UpgradeItem.UpgradeType.SpeedPlus;
                case 2:
                    return UpgradeItem.UpgradeType.SpeedMinus;
                case 3:
                    return UpgradeItem.UpgradeType.Health;
                case 4:
                    return UpgradeItem.UpgradeType.Shield;
                default:
                    return UpgradeItem.UpgradeType.Health;
            }
        }

        /// <summary>
        /// Spawns a new item after a random delay of 75 to 574 frames. It is placed at least 50
        /// pixels inside the screen rectangle's left, right and bottom edges and 100 below its top.
        /// </summary>
        private void UpdateUpgrades()
        {
            UpgradeCount--;
            if (UpgradeCount < 0)
            {
                UpgradeCount = RockRand.Next(500) + 75;
                Upgrades.Add(new UpgradeItem(new Vector2(RockRand.Next(ScreenTester.ScreenRectangle.X + 50,
                    ScreenTester.ScreenRectangle.X + ScreenTester.ScreenRectangle.Width - 50),
                    RockRand.Next(ScreenTester.ScreenRectangle.Y + 100,
                    ScreenTester.ScreenRectangle.Y + ScreenTester.ScreenRectangle.Height - 50)), NewUpgrade()));
            }
            for (int i = 0; i < Upgrades.Count; i++)
            {
                Upgrades[i].Rotation = MathHelper.WrapAngle(Upgrades[i].Rotation + .1f);
                // The player collects any item within 60 pixels.
                if (Vector2.Distance(Upgrades[i].Position, Play.Position) < 60)
                {
                    switch (Upgrades[i].Type)
                    {
                        case UpgradeItem.UpgradeType.Health:
                            // Health is added without a cap; the overlay alpha clamps for health
                            // above MaxHealth.
                            Play.Health += 10;
                            break;
                        case UpgradeItem.UpgradeType.SpeedPlus:
                            Play.SpeedCount = 400;
                            // Speed pickups last 400 frames, counted down by SpeedCount in
                            // UpdatePlayer: 2.5 times WeaponSpeed for the plus, half for the
                            // minus.
                            Play.DesiredSpeed = Play.WeaponSpeed * 2.5f;
                            break;
                        case UpgradeItem.UpgradeType.SpeedMinus:
                            Play.SpeedCount = 400;
                            Play.DesiredSpeed = Play.WeaponSpeed / 2;
                            break;
                        case UpgradeItem.UpgradeType.SwingSpeed:
                            Play.SwingSpeedCount = 400;
                            Play.SwingCountValue = Play.WeaponSwingCountValue / 2;
                            break;
                        case UpgradeItem.UpgradeType.Shield:
                            ShieldCount = 300;
                            break;
                    }
                    Upgrades.RemoveAt(i);
                }
                else
                {
                    // The post-decrement compares the old value. An item with Life 0 passes this
                    // check once, then is removed on the next frame at -1.
                    if (Upgrades[i].Life-- < 0)
                        Upgrades.RemoveAt(i);
                }
            }

           
        }

        /// <summary>
        /// All items share one texture and origin; each picks its own region through Source.
        /// </summary>
        private void DrawUpgrades()
        {
            for (int i = 0; i < Upgrades.Count; i++)
            {
                spriteBatch.Draw(UpgradeSprites, Upgrades[i].Position, Upgrades[i].Source, 
                    Color.White,
                    Upgrades[i].Rotation, UpgradeOrigin, 1f, SpriteEffects.None, 0f);
            }
        }

        /// <summary>
        /// Only works outside trial mode. While both shoulders and d-pad down are held, each frame
        /// sets the money to 1,000,000 and plays the menu sound.
        /// </summary>
        private void UpdateCheating()
        {
            if (!Guide.IsTrialMode)
            {
                if (GS.IsButtonDown(Buttons.LeftShoulder) &&
                    GS.IsButtonDown(Buttons.RightShoulder) &&
                    GS.IsButtonDown(Buttons.DPadDown))
                {
                    Cheating = true;
                    PlayerTotalMoney = 1000000;
                    MenuSelect.Play();
                }
            }
        }

        /// <summary>
        /// Monkeys are cleared before AddMonkeys, so a new round starts with exactly AngerLevel
        /// monkeys. The poop list is replaced with a new list of capacity 100 rather than cleared.
        /// </summary>
        private void ResetGame()
        {
            ResetGameTraining();
            ResetPlayer();
            ResetMonkeyOnPlayer();
            ResetUpgrades();
            Monkeys.Clear();
            Poops = new List<ThrownPoop>(100);
            DeflectedPoops.Clear();
            ResetAvatarForGame();
            AddMonkeys(AngerLevel);
            ResetBackground();
            ResetPoopOverlay();
            FadeMediaPlayer(CrowdCheer);

            BloodTrail = new BloodTrailObject();


        }

        /// <summary>
        /// Only records the next song and starts the fade; UpdateMediaPlayer must run every frame
        /// to do the fading and switching.
        /// </summary>
        private void FadeMediaPlayer(Song nextSong)
        {
            NextSongToPlay = nextSong;
            MediaPlayerFading = true;
            SongChanged = false;
        }

        /// <summary>
        /// Fades out by 0.005 per frame; from 0.75 it passes 0.01 after about 149 frames. The next
        /// song then starts, and the volume rises by the same step until it passes 0.75.
        /// </summary>
        private void UpdateMediaPlayer()
        {
            if (MediaPlayerFading)
            {
                if (!SongChanged)
                {
                    MediaPlayer.Volume -= .005f;
                    if (MediaPlayer.Volume < .01f)
                    {
                        MediaPlayer.Stop();
                        MediaPlayer.Play(NextSongToPlay);
                        SongChanged = true;
                    }
                }
                else
                {
                    MediaPlayer.Volume += .005f;
                    if (MediaPlayer.Volume > .75f)
                        MediaPlayerFading = false;
                }
            }
        }

        private void LoadBloodTrails()
        {
            BloodTrailsprite = Content.Load<Texture2D>("BloodTrail");
            MonkeyBloodTrailsprite = Content.Load<Texture2D>("MonkeyBloodTrail");
            BloodTrail = new BloodTrailObject();
        }

        /// <summary>
        /// Resets the one shared trail object instead of adding a new one.
        /// </summary>
        private void AddBloodTrail(ref Vector2 Position, float Rotation)
        {
            BloodTrail.Reset(ref Position, Rotation);
        }

        /// <summary>
        /// Reuses the first explosion that is both Done and Drawn. Setting i to Count ends the loop
        /// after one activation. If none is free, neither the explosion nor the movie instance
        /// starts.
        /// </summary>
        private void AddPartExplosion(ref Vector2 Position, float Scale)
        {
            for (int i = 0; i < PartExplosions.Count; i++)
            {
                if (PartExplosions[i].Done && PartExplosions[i].Drawn)
                {
                    PartExplosions[i].Activate(Position, Scale);
                    i=PartExplosions.Count;
                    ActivateMovieInstance(ref Position);//movie
                }
            }            
        }

        /// <summary>
        /// Update game specific game logic here.
        /// </summary>
        /// <param name="gameTime">Game time information</param>
        private void UpdateGame(GameTime gameTime)
        {
            // UpdatePlayer sets MonkeyTarget before UpdateMonkeys reads it, and UpdatePoops runs
            // after UpdateMonkeys, so a poop thrown this frame also moves this frame.
            UpdateStandAvatars();
            UpdatePlayer(gameTime);
            UpdateGameAvatar(gameTime);
            UpdateGameCamera();
            UpdateMonkeys();
            UpdateUpgrades();
            UpdatePoops();            
            UpdateMonkeyOnPlayer();
            UpdateMovieInstances(gameTime); 
            UpdateXboxStuff();

            // Losing and winning are checked in the same frame; a loss in this frame stops the
            // win below.
            if (Play.Health < 1)
            {
                Paused = true;
                ChangeAvatarAnimation(AvatarAnimationPreset.MaleCry, AvatarExpressionState.Sad);
                GamePad.SetVibration(firstPlayerIndex, 0, 0);
                currentPauseState = PauseState.Lose;
                PauseCount = 0;

                // A loss subtracts the bet from the money before the high score is recorded.
                PlayerTotalMoney -= PlayerBet;
                AddHighScore(PlayerTotalMoney, 
                    firstPlayerIndex, PlayerStuffString);
            }

            if (CheckInput(Keys.P) ||
                CheckInput(Buttons.Start) ||
                CheckInput(Buttons.Back))
            {
                Paused = true;
                currentPauseState = PauseState.Pause;
                ChangeAvatarAnimation(AvatarAnimationPreset.MaleIdleLookAround, AvatarExpressionState.Happy);
                GamePad.SetVibration(firstPlayerIndex, 0, 0);
            }

            // A win needs no monkeys left, at least 1 health, and every explosion Done, so the
            // last splatter plays out first. The bet's payout is truncated to int and added.
            if (Monkeys.Count == 0 && Play.Health >= 1)
            {
                bool AllPartsDone = true;
                for (int i = 0; i < PartExplosions.Count; i++)
                    if (!PartExplosions[i].Done)
                    {
                            AllPartsDone = false;
                    }
                if (AllPartsDone)
                {
                    Paused = true;
                    currentPauseState = PauseState.Win;
                    ChangeAvatarAnimation(AvatarAnimationPreset.Celebrate, AvatarExpressionState.Happy);
                    PlayerTotalMoney += (int)BettingInfo[SelectedBet].payout;

                    AddHighScore(PlayerTotalMoney, firstPlayerIndex, PlayerStuffString);
                    GamePad.SetVibration(firstPlayerIndex, 0, 0);
                    PauseCount = 0;
                }
            }

            // Explosions update after the win check, so that check sees their state from the
            // previous frame.
            for (int i = 0; i < PartExplosions.Count; i++)
                PartExplosions[i].Update();
        }       

        /// <summary>
        /// Draw game specific graphics
        /// </summary>
        private void DrawGame()
        {
            // Only explosions whose Drawn flag is false are drawn; AddPartExplosion reuses an
            // explosion only once it is both Done and Drawn.
            spriteBatch.Draw(BackgroundImage, Vector2.Zero, Color.White);

            for (int i = 0; i < PartExplosions.Count; i++)
            {
                if (!PartExplosions[i].Drawn)
                    PartExplosions[i].Draw(ref spriteBatch);
            }

            DrawUpgrades();
            DrawMovieInstances();
            DrawMonkeys();


            // The sprite batch is ended so the 3D avatar, bat and shield can draw, then started
            // again; the bat and shield turn the depth buffer back on that the sprite batch leaves off.
            spriteBatch.End();
            // The 3D avatar, bat and shield are drawn only while not paused; the stand avatars are
            // always drawn.
            if (!Paused)
            {
                DrawAvatar();
                DrawBaseballBat(ActiveWeaponModel);
                if (ShieldActive)
                {
                    DrawShield();
                }
            }
            DrawStandAvatars();

            
            // Restarted with deferred sorting and alpha blending, so the sprites below draw in
            // call order over the 3D models.
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);
            spriteBatch.Draw(Stands, new Vector2(0, ScreenTester.UpLeft.Y), Color.White);
            DrawPlayer();
            DrawPoops();
            DrawPoopMovieInstances();
            // The HUD shows the monkeys left at x 875 and health at x 450, both at 1.8 scale and
            // shifted down by UpLeft.Y.
            spriteBatch.DrawString(spriteFont, Monkeys.Count.ToString(),
                new Vector2(875, 18 + ScreenTester.UpLeft.Y), HUDColor, 0, Vector2.Zero, 1.8f, SpriteEffects.None, 0);

            spriteBatch.DrawString(spriteFont, Play.Health.ToString(),
                new Vector2(450, 18 + ScreenTester.UpLeft.Y), HUDColor, 0, Vector2.Zero, 1.8f, SpriteEffects.None, 0);

            // Drawn last so the clinging monkey appears on top of everything else.
            DrawMonkeyOnPlayer();
        }       
    }
}
