/*
 * Declares the game's nested data types: the player, thrown projectiles, monkeys with a
 * frame-stepping sprite animation, upgrade pickups, blood trail marks, bet entries and menu or
 * store options, plus enums for game, pause, bet-menu and expression states. Most types are plain
 * field holders whose constructors fix starting values. The per-frame logic here is
 * BasicAnimation.Update, reached through each Monkey's Animation field, and BetInfo.Update, which
 * recomputes a payout from a bet. Several constructors read a sprite sheet's Width and Height to
 * derive source rectangles or origins, so they need a loaded texture.
 */
#region Using Statements
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Media;
using System.Threading;
using MonkeyPartSplatter;
using Highscores;
#endregion

namespace CustomAvatarAnimationSample
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public partial class CustomAvatarAnimationSampleGame : Microsoft.Xna.Framework.Game
    {
        public enum PauseState { HowToPlay, Win, Lose, Pause };

        /// <summary>
        /// Each StoreMenuOption carries one of these weapons.
        /// </summary>
        public enum Weapons { Cricket, Mallet, Axe, Lightsaber, Mace}

        #region Player Class
        /// <summary>
        /// Holds the player's position, movement, swing and health values; SourceRect switches
        /// between the normal and swing halves of one sprite sheet.
        /// </summary>
        private class Player
        {

            public int WeaponSwingCountValue;
            public Vector2 Position;
            public Vector2 Origin;
            public bool CanSwing;
            public Rectangle RegRect;
            public Rectangle SwingRect;
            public Rectangle SourceRect;
            public float SwingAngle;
            public float SwingRange;

            public Vector2 MonkeyTarget = Vector2.Zero;
            public Vector2 Direction;
            public float Rotation;
            public float Speed;
            public float DesiredSpeed;
            public float WeaponSpeed;
            public float TurnSpeed;

            public int SwingCountValue = 0;
            public int SwingCount = 0;
            public float Health;
            public float MaxHealth;
            public float Scale = .75f;
            public float DrawScale = 1.25f;

            public int SpeedCount = 0;
            public int SwingSpeedCount = 0;
            public bool GivenOption = false;

            /// <summary>
            /// Starts the player at (640, 480) facing rotation 0, with speed 6, turn speed 0.15 and
            /// health 100.
            /// </summary>
            public Player(ref Texture2D PlayerSpriteSheet)
            {
                Position = new Vector2(640, 480);
                Rotation = 0;
                Direction = Vector2.Zero;
                Speed = 6;
                DesiredSpeed = 6;
                TurnSpeed = 0.15f;
                Origin = new Vector2(50, 50);
                // RegRect covers the top half of the sheet and SwingRect the bottom half, so the
                // sheet holds the normal pose in its top half and the swing pose in its bottom
                // half.
                RegRect = new Rectangle(0, 0, PlayerSpriteSheet.Width, PlayerSpriteSheet.Height / 2);
                SwingRect = RegRect;
                SwingRect.Y = PlayerSpriteSheet.Height / 2;
                CanSwing = true;
                SourceRect = RegRect;
                Health = 100;
                GivenOption = false;
                SwingAngle = .7f;
                SwingRange = 110;
            }

            /// <summary>
            /// Returns position, rotation, speed, origin, swing permission and source rectangle to
            /// their start values, but leaves Health, MaxHealth, Scale and the swing and speed
            /// counters as they are. Speed is copied from WeaponSpeed, so that field must already
            /// hold the current weapon's speed; at its default of 0, Speed becomes 0.
            /// </summary>
            public void ResetPlayer()
            {
                Position = new Vector2(640, 480);
                Rotation = 0;
                Direction = Vector2.Zero;
                DesiredSpeed = WeaponSpeed;
                Speed = DesiredSpeed;
                TurnSpeed = 0.15f;
                Origin = new Vector2(50, 50);
                CanSwing = true;
                SourceRect = RegRect;
                GivenOption = false;
            }

        }
        #endregion
        /// <summary>
        /// A projectile with a position, a direction and a lifeTime that starts at 300. The two
        /// constructors differ only in whether Direction is passed by reference, and both copy the
        /// vector into the object.
        /// </summary>
        private class ThrownPoop
        {
            public Vector2 Position;
            public Vector2 Direction;
            public float Rotation;
            public int lifeTime;
            public Vector2 Origin;

            public ThrownPoop(ref Vector2 Position, ref Vector2 Direction)
            {
                Origin = new Vector2(25, 25);
                lifeTime = 300;

                this.Position = Position;
                this.Direction = Direction;
            }

            public ThrownPoop(ref Vector2 Position, Vector2 Direction)
            {
                Origin = new Vector2(25, 25);
                lifeTime = 300;

                this.Position = Position;
                this.Direction = Direction;
            }
        }

        #region Basic Animations
        /// <summary>
        /// Steps through a sprite sheet laid out as a grid. The column picks the animation (Running
        /// 0, Standing 1, Throwing 2), and successive frames go down the rows by moving Source.Y.
        /// </summary>
        private class BasicAnimation
        {
            public enum Animation { Throwing, Running, Standing };
            private int FrameCount;
            private int CurrentFrame;
            private int TimeDelayValue;
            private int Timer;
            public Rectangle Source;
            private int FrameWidth;
            private int FrameHeight;
            private int AnimationColumn;
            public Animation CurrentAnimation;

            public BasicAnimation(ref Texture2D AnimationSheet, int Cols, int Rows)
            {
                // Frame size is the sheet divided evenly by the grid; a 300x400 sheet with 3
                // columns and 4 rows gives 100x100 frames.
                FrameWidth = AnimationSheet.Width / Cols;
                FrameHeight = AnimationSheet.Height / Rows;

                FrameCount = Cols;

                AnimationColumn = 0;
                CurrentFrame = 0;
                CurrentAnimation = Animation.Running;

                Source = new Rectangle(AnimationColumn * FrameWidth, CurrentFrame * FrameHeight, FrameWidth, FrameHeight);

                // A frame advances only after Timer drops below zero, so with a delay of 5 each
                // frame holds for six Update calls.
                TimeDelayValue = 5;

            }

            /// <summary>
            /// Switches to the given animation and restarts it from the first frame.
            /// </summary>
            /// <param name="changeTo">The Animation to change to.</param>
            public void ChangeAnimation(Animation changeTo)
            {
                // Reloading Timer makes the new animation's first frame hold for the full delay.
                Timer = TimeDelayValue;
                CurrentAnimation = changeTo;

                switch (changeTo)
                {
                    case Animation.Standing:
                        AnimationColumn = 1;
                        break;
                    case Animation.Running:
                        AnimationColumn = 0;
                        break;
                    case Animation.Throwing:
                        AnimationColumn = 2;
                        break;
                }

                Source.X = AnimationColumn * FrameWidth;

                CurrentFrame = 0;
            }

            /// <summary>
            /// Counts Timer down, and on each step either advances CurrentFrame or, once it has
            /// reached FrameCount, wraps it to 0. A finished Throwing animation hands over to
            /// Standing, so throwing plays once while Running and Standing loop.
            /// </summary>
            public void Update()
            {
                Timer--;

                if (Timer < 0)
                {
                    Timer = TimeDelayValue;

                    if (CurrentFrame < FrameCount)
                    {
                        CurrentFrame++;
                    }
                    else
                    {
                        if (CurrentAnimation == Animation.Throwing)
                        {
                            ChangeAnimation(Animation.Standing);
                        }

                        CurrentFrame = 0;
                    }

                    Source.Y = CurrentFrame * FrameHeight;
                }
            }
        }
        #endregion

        #region Monkey Class
        /// <summary>
        /// An enemy with its own movement values, blood trail and animation; its draw Scale shrinks
        /// as its Speed grows.
        /// </summary>
        private class Monkey
        {
            public Vector2 Position;
            public Vector2 Origin;
            public Vector2 Direction;
            public Vector2 DesiredDirection;
            public float Rotation;
            public float Speed;
            public float Scale;
            public float TurnSpeed;
            public BloodTrailObject BloodTrail;
            public BasicAnimation Animation;
            public int FireCount = 0;
            public int FireCountValue = 200;
            public int StateChangeCount = 0;
            public Color MonkeyColor = Color.White;

            public Monkey(ref Texture2D AnimationSheet, int AnimationCols, int AnimationRows)
            {
                BloodTrail = new BloodTrailObject();

                Position = new Vector2(950, 600);
                Rotation = 0;
                Direction = Vector2.One;
                DesiredDirection = Vector2.One;
                Speed = 4;
                TurnSpeed = 0.1f;
                // Origin is the centre of one animation frame, so rotation and scaling happen
                // about the frame's middle.
                Origin = new Vector2((float)(AnimationSheet.Width / AnimationCols), (float)(AnimationSheet.Height / AnimationRows)) / 2;

                // With Speed 4, Scale is 1.2 - 0.4 = 0.8.
                Scale = 1.2f - Speed / 10;
                MonkeyColor = Color.White;

                FireCount = 0;

                Animation = new BasicAnimation(ref AnimationSheet, AnimationCols, AnimationRows);
            }

            /// <summary>
            /// Places the monkey at a random point inside ScreenSize, at least 100 pixels below its
            /// top, then shifts it by Offset.
            /// </summary>
            public Monkey(ref Random Rand, ref Rectangle ScreenSize, ref Vector2 Offset, ref Texture2D AnimationSheet, int AnimationCols, int AnimationRows)
            {
                BloodTrail = new BloodTrailObject();

                Position = new Vector2((float)Rand.NextDouble() * ScreenSize.Width, 100 + (float)Rand.NextDouble() * (ScreenSize.Height - 100)) + Offset;
                Rotation = 0;
                Direction = Vector2.One;
                DesiredDirection = Vector2.One;
                // Rand.Next(1, 8) yields 1 to 7, so the Scale computed next ranges from 1.1 down
                // to 0.5.
                Speed = Rand.Next(1, 8);
                TurnSpeed = 0.1f;
                Origin = new Vector2((float)(AnimationSheet.Width / AnimationCols), (float)(AnimationSheet.Height / AnimationRows)) / 2;

                Scale = 1.2f - Speed / 10;
                MonkeyColor = Color.White;

                // Rand.Next(400) + 50 gives a starting FireCount of 50 to 449, so monkeys built
                // together do not share one starting count.
                FireCount = (int)(Rand.Next(FireCountValue * 2) + 50);

                Animation = new BasicAnimation(ref AnimationSheet, AnimationCols, AnimationRows);
            }
        }
        #endregion
        #region Upgrades
        /// <summary>
        /// A pickup whose Life starts at 400. Its Source picks a 100x100 row of the upgrade sheet
        /// by type: Health 0, SpeedPlus 100, SpeedMinus 200, and SwingSpeed and Shield both 300.
        /// </summary>
        private class UpgradeItem
        {
            public enum UpgradeType { Health, SpeedPlus, SpeedMinus, SwingSpeed, Shield };

            public Vector2 Position;
            public float Rotation;
            public UpgradeType Type;
            public int Life;
            public Rectangle Source;

            public UpgradeItem(Vector2 Position, UpgradeType Type)
            {
                Life = 400;
                this.Position = Position;
                this.Rotation = 0;
                this.Type = Type;
                Source = new Rectangle(0, 0, 100, 100);
                switch (Type)
                {
                    case UpgradeType.Health:
                        Source.Y = 0;
                        break;
                    case UpgradeType.SpeedPlus:
                        Source.Y = 100;
                        break;
                    case UpgradeType.SpeedMinus:
                        Source.Y = 200;
                        break;
                    case UpgradeType.SwingSpeed:
                        Source.Y = Source.Y = 300;
                        break;
                    case UpgradeType.Shield:
                        Source.Y = Source.Y = 300;
                        break;
                    default:
                        break;
                }
            }
        }
        #endregion

        #region BloodTrail Class
        /// <summary>
        /// A single trail mark. Reset moves it to a new position and rotation and clears Drawn,
        /// leaving DrawCount unchanged.
        /// </summary>
        private class BloodTrailObject
        {
            public Vector2 Position;
            public float Rotation;
            public Vector2 Origin;
            public float Scale;
            public bool Drawn;
            public int DrawCount = 0;
            public int DrawCountValue = 10;

            public BloodTrailObject()
            {
                Position = Vector2.Zero;
                Rotation = 1;
                Origin = new Vector2(10, 10);
                Scale = 1f;
                DrawCount = 100000000;
                Drawn = false;
            }

            public void Reset(ref Vector2 Position, float Rotation)
            {
                this.Position = Position;
                this.Rotation = Rotation;
                Drawn = false;
            }
        }
        #endregion

        #region BetInfo Class
        /// <summary>
        /// One betting choice that pairs a number of monkeys with fixed odds.
        /// </summary>
        private class BetInfo
        {
            public bool selected;
            public Vector2 position;
            public int numMonkeys;
            float odds;
            public double payout;
            Color numColor;
            Color moneyColor;
            Vector2 secondPos;

            public BetInfo(Vector2 Position, int NumMonkeys, float Odds)
            {
                selected = false;
                position = Position;
                secondPos = Position + new Vector2(95, 0);
                numMonkeys = NumMonkeys;
                odds = Odds;
                payout = 0;
                numColor = Color.Red;
                moneyColor = Color.Green;
               
            }

            /// <summary>
            /// Payout is bet times odds rounded to two decimals; a bet of 12.5 at odds 3 pays 37.5.
            /// This also clears selected, so any selection must be set again after each call.
            /// </summary>
            public void Update(float bet)
            {
                payout = bet * odds;
                payout = Math.Round(payout, 2);
                selected = false;
            }

            /// <summary>
            /// Draws only the payout text, at the Position argument rather than the stored position
            /// field.
            /// </summary>
            public void Draw(Vector2 Position, ref SpriteBatch Batch, ref SpriteFont font)
            {
                Batch.DrawString(font, payout.ToString(), Position, moneyColor);
            }
        }
        #endregion
        public class MenuOption
        {
            public Vector2 Position;
            public string Text;

            public MenuOption() { }
            public MenuOption(string text, Vector2 pos)
            {
                Position = pos;
                Text = text;
            }

        }
        /// <summary>
        /// A store entry that adds a price, purchase flag, key, weapon, model and item rectangle to
        /// a menu label; Purchased starts false.
        /// </summary>
        public class StoreMenuOption : MenuOption
        {
            public int Cost;
            public bool Purchased = false;
            public char itemKey;
            public Model model;
            public Rectangle ItemRectangle;
            public Weapons Weapon;

            /// <summary>
            /// Runs the base parameterless constructor and then sets the inherited Position and
            /// Text itself.
            /// </summary>
            public StoreMenuOption(string text, Vector2 pos, int cost, char ItemKey, Weapons Weapon, Rectangle ItemRec, Model mod)
            {
                this.Weapon = Weapon;
                Position = pos;
                Text = text;
                Cost = cost;
                itemKey = ItemKey;
                ItemRectangle = ItemRec;
                model = mod;
            }
        }

        enum AvatarExpressionState { Happy, Sad, Normal };

        enum GameState { Intro, Menu, AngerMeter, Store, ScreenTester, Credits, Reset, Game }
        enum BetMenuState { SelectNumMonkeys, SelectBetMoney }
    }
}
