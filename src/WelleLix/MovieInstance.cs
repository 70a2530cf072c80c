/*
 * Plays a flipbook animation from a sprite sheet split into a grid of frameW columns by frameH
 * rows. It steps one cell at a time, left to right and then down a row, each interval. The
 * Activate overloads restart playback and can set where the animation is drawn. Update advances
 * the frame and refreshes sourceRect; the Vector3 overload also resizes destinationRect from a
 * depth value. After the last cell, playback stops with done set, unless loop is true, in which
 * case it wraps to the first cell.
 */
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace WelleLix
{
    class MovieInstance
    {
        private float timer;
        private int currentFrameW = 0;
        private int currentFrameH = 0;

        private int frameCountH = 10;
        private int frameCountW = 6;
        
        public Rectangle sourceRect;
        public Rectangle destinationRect;
        public Texture2D Sprite;

        public float interval = 33.333333f;
        public int spriteHeight = 300;
        public int spriteWidth = 450;
        public bool done = false;
        public bool loop = false;


        public Vector3 Offset = Vector3.Zero;

        public int currentFrameCount = 0;
        public float Scale = 1;
        public float ScaleAmount = 15;

        /// <summary>
        /// Cell size is the sheet size divided by the grid counts, using integer division, so a
        /// 2700x3000 sheet with 6x10 frames gives 450x300 cells. Passing Done as true keeps the
        /// animation still until Activate is called.
        /// </summary>
        public MovieInstance(int frameW, int frameH, Rectangle Destination, ref Texture2D SpriteSheet, bool Done)
        {
            frameCountH = frameH;
            frameCountW =frameW;
            destinationRect = Destination;
            spriteHeight = SpriteSheet.Height / frameCountH;
            spriteWidth = SpriteSheet.Width / frameCountW;
            currentFrameCount = 0;
            Sprite = SpriteSheet;
            done = Done;
        }

        /// <summary>
        /// This overload uses a 100x100 placeholder destination at the origin.
        /// </summary>
        public MovieInstance(int frameW, int frameH, ref Texture2D SpriteSheet, bool Done)
        {
            frameCountH = frameH;
            frameCountW = frameW;
            destinationRect = new Rectangle(0, 0, 100, 100);
            spriteHeight = SpriteSheet.Height / frameCountH;
            spriteWidth = SpriteSheet.Width / frameCountW;
            Sprite = SpriteSheet;
            done = Done;
        }
        /// <summary>
        /// Keeps the current loop flag and destination, whereas the other two overloads clear loop.
        /// </summary>
        public void Activate()
        {
            timer = 0;
            currentFrameH = 0;
            currentFrameW = 0;
            done = false;
            currentFrameCount = 0;
        }
        public void Activate(Vector2 pos)
        {
            timer = 0;
            currentFrameH = 0;
            currentFrameW = 0;
            // Centres a fixed 300x300 box on pos, whatever the cell size is.
            destinationRect = new Rectangle((int)pos.X - 150, (int)pos.Y - 150, 300, 300);
            done = false;
            loop = false;
            currentFrameCount = 0;
        }
        public void Activate(Rectangle Destination)
        {
            currentFrameCount = 0;
            timer = 0;
            currentFrameH = 0;
            currentFrameW = 0; 
            done = false;
            loop = false;
            destinationRect = Destination;
        }

        public void Update(GameTime gameTime, Vector3 Pos)
        {
        

            // Depth below 1 scales linearly, so Z 0.9 with ScaleAmount 15 gives 1.5. Z at or above
            // 1 shrinks the destination to zero size.
            if (Pos.Z < 1)
            {
                Scale = (1 - Pos.Z) * ScaleAmount;
            }
            else
            {
                Scale = 0;
            }
        


            // Centres the box on Pos.X and Pos.Y. With 450x300 cells at Scale 1.5, this gives a
            // 675x450 box that starts 337.5 left and 225 up, truncated to int.
            destinationRect = new Rectangle((int)(Pos.X - (spriteWidth / 2) * Scale), (int)(Pos.Y - (spriteHeight / 2) * Scale), (int)(spriteWidth * Scale), (int)(spriteHeight * Scale));

        


            UpdateFilm(gameTime);
        }
        public void Update(GameTime gameTime)
        {
            UpdateFilm(gameTime);
        }
        private void UpdateFilm(GameTime gameTime)
        {
            float delta;
            if (!done)
            {
                delta = (float)(gameTime.ElapsedGameTime.TotalMilliseconds);


                timer += delta;

                // Steps one frame per pass regardless of elapsed time, and any time past interval
                // is discarded because timer resets to 0.
                if (timer > interval)
                {
                    // Counts every step since the last Activate, and keeps counting across loops.
                    currentFrameCount++;
                    currentFrameW = currentFrameW + 1;
                    if (currentFrameW > frameCountW - 1)
                    {
                        currentFrameW = 0;
                        currentFrameH = currentFrameH + 1;

                        // After the last row the position wraps to cell (0,0), so a finished
                        // non-looping movie shows its first cell.
                        if (currentFrameH > frameCountH - 1)
                        {
                            currentFrameH = 0;
                            if (!loop)
                            {
                                done = true;
                            }
                        }
                    }
                    timer = 0f;
                }
            }
            // Recomputed on every call, even when done is true, so sourceRect is valid after the
            // first Update.
            sourceRect = new Rectangle(currentFrameW * spriteWidth, currentFrameH * spriteHeight, spriteWidth, spriteHeight);
        }

        private void ClearInstance()
        {
            Offset = Vector3.Zero;
            destinationRect = Rectangle.Empty;
        }


    }
}
