/*
 * Shows a pulsing button prompt. Each instance picks the sprite-sheet column for one gamepad
 * button, then steps its frames up and back down every interval while InUse is true. Activate
 * places the prompt and restarts the cycle. Update advances the frames and clears InUse once the
 * player presses that button. Draw renders only while InUse, at 0.3 scale around the frame centre.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;

namespace MonkeyPoop
{
    class ButtonAnimation
    {

        #region Locals
        public Buttons ButtonType;

        private Texture2D SpriteSheet;

        private Rectangle Source;
        private Vector2 Position;
        private Vector2 Origin;
        private float timer;

        private float SpriteFrameHeight;


        private int currentFrame;
        private int frameCount;
        private float Scale;
        private bool Increasing;

        /// <summary>
        /// Milliseconds between frame steps, which gives roughly 15 steps per second.
        /// </summary>
        private float interval = 66.666666f;
        #endregion

        #region Constructors
        public ButtonAnimation(Buttons ButtonType, ref Texture2D Sprite)
        {
            this.ButtonType = ButtonType;
            SpriteSheet = Sprite;
            SpriteFrameHeight = 200;
            
            // Frames are 200-pixel squares stacked down each column; an origin at (100,100) makes
            // Position the centre of the drawn sprite.
            Origin = new Vector2(SpriteFrameHeight / 2, SpriteFrameHeight / 2);
            frameCount = 5;
            
            Scale = 0.3f;

            // Columns sit 200 pixels apart, from A at x 0 to DPadRight at x 1400; any other button
            // leaves Source at its default all-zero rectangle.
            switch (this.ButtonType)
            {
                case Buttons.A:
                    Source = new Rectangle(0, 0, 200, 200);
                    break;
                case Buttons.B:
                    Source = new Rectangle(200, 0, 200, 200);
                    break;
                case Buttons.X:
                    Source = new Rectangle(400, 0, 200, 200);
                    break;
                case Buttons.Y:
                    Source = new Rectangle(600, 0, 200, 200);
                    break;
                case Buttons.RightShoulder:
                    Source = new Rectangle(800, 0, 200, 200);
                    break;
                case Buttons.LeftShoulder:
                    Source = new Rectangle(1000, 0, 200, 200);
                    break;  
                case Buttons.DPadLeft:
                    Source = new Rectangle(1200, 0, 200, 200);
                    break; 
                case Buttons.DPadRight:
                    Source = new Rectangle(1400, 0, 200, 200);
                    break;
            }

            // ResetAnimation sets InUse, so a new instance counts as visible at once, drawn at
            // Position zero until Activate is called.
            ResetAnimation();
        }

        #endregion

        #region Initialization/Update/Draw
        private void ResetAnimation()
        {
            timer = 0;
            currentFrame = 0;
            Increasing = true;
            InUse = true;
        }
        public void Activate(Vector2 Position)
        {
            ResetAnimation();
            this.Position = Position;
        }
        /// <summary>
        /// The initializer's false is overwritten, because the constructor's ResetAnimation call
        /// sets it true.
        /// </summary>
        public bool InUse = false;

        public void Update(GameTime gameTime, GamePadState State)
        {
            if (InUse)
            {
                UpdateAnimation(gameTime);
                // Pressing the shown button hides the prompt, but the frame advance above has
                // already run for this update.
                if (State.IsButtonDown(ButtonType))
                {
                    InUse = false;
                }
            }
        }
        private void UpdateAnimation(GameTime gameTime)
        {
            float delta = (float)(gameTime.ElapsedGameTime.TotalMilliseconds);

            timer += delta;

            // timer resets to zero rather than dropping by interval, so leftover time is lost.
            // With 20 ms updates, timer reaches 80 on the fourth update, passes 66.67 and steps
            // once.
            if (timer > interval)
            {
                timer = 0;
            
                if (Increasing == true)
                {
                    // Frames run from 0 to frameCount inclusive, which is six frames. At 5 one
                    // extra step only flips direction, so each end frame is held for two
                    // intervals.
                    if (currentFrame < frameCount)
                    {
                        currentFrame++;
                    }
                    else
                    {
                        Increasing = false;
                    }
                
                }
                else
                {
                    if (currentFrame > 0)
                    {
                        currentFrame--;
                    }
                    else
                    {
                        Increasing = true;
                    }
                }
                // Frame n sits n*200 pixels down its column, so frame 3 is at y 600.
                Source.Y = (int)(currentFrame * SpriteFrameHeight);
            }
        }
        public void Draw(ref SpriteBatch Sprite)
        {
            if (InUse)
            {
                Sprite.Draw(SpriteSheet, Position,Source,Color.White,0f,Origin, Scale, SpriteEffects.None, 0);
            }
        }

        #endregion 
    }
}
