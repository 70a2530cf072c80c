/*
 * Keeps a rectangle centered in a fixed 1280x800 area and lets the player grow or shrink it in
 * small steps, exposing its edges as bounds and its top-left corner as UpLeft. Every resize or
 * reset changes the size and then calls DetermineRectangleAndBounds, which recenters the rectangle
 * and refreshes the bounds. Load must supply a texture before Draw stretches it over the
 * rectangle.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using System.Xml.Serialization;

namespace MonkeyPoop
{
    public class ScreenAdjuster
    {
        public Rectangle ScreenRectangle;
        /// <summary>
        /// Not written to XML, so Load must be called again after deserializing, before Draw.
        /// </summary>
        [XmlIgnore]
        public Texture2D ScreenTexture;
        public Vector2 UpLeft;
        /// <summary>
        /// ScreenWidth and ScreenHeight cap enlarging, while the four bounds are recomputed after
        /// each resize.
        /// </summary>
        public int ScreenWidth, ScreenHeight, UpperScreenBound, LowerScreenBound, LeftScreenBound, RightScreenBound;
        public ScreenAdjuster(int ScreenW, int ScreenH)
        {
            ScreenWidth = ScreenW;
            ScreenHeight = ScreenH;
            ScreenRectangle = new Rectangle(0, 0, ScreenWidth, ScreenHeight);
            UpLeft = Vector2.Zero;
            DetermineRectangleAndBounds();
        }
        /// <summary>
        /// For XmlSerializer, which then sets the saved fields.
        /// </summary>
        public ScreenAdjuster() : this(1280, 800) { }
        public void FullReset()
        {
            ScreenRectangle = new Rectangle(0, 0, 1280, 800);
            DetermineRectangleAndBounds();
        }
        public void ResetAdjuster()
        {
            ScreenRectangle = new Rectangle(0, 0, 960, 600);
            DetermineRectangleAndBounds();
        }
        public void Load(ref Texture2D Text)
        {
            ScreenTexture = Text;
        }
        public void Draw(ref SpriteBatch sprite)
        {
            sprite.Draw(ScreenTexture, ScreenRectangle, Color.White);
        }
        public void EnlargeX()
        {
            // Width grows 8 pixels per call while it is below ScreenWidth; from 960 it reaches
            // 1280 after 40 calls.
            if (ScreenRectangle.Width < ScreenWidth)
                ScreenRectangle.Width+= 8;
            DetermineRectangleAndBounds();
        }
        public void ShrinkX()
        {
            if (ScreenRectangle.Width > 960)
                ScreenRectangle.Width-= 8;
            DetermineRectangleAndBounds();
        }
        public void EnlargeY()
        {
            if (ScreenRectangle.Height < ScreenHeight)
                ScreenRectangle.Height += 5;
            DetermineRectangleAndBounds();
        }
        public void ShrinkY()
        {
            if (ScreenRectangle.Height > 600)
                ScreenRectangle.Height -= 5;
            DetermineRectangleAndBounds();
        }
        public void Enlarge()
        {
            // The 8 and 5 pixel steps keep the 1280x800 shape: from 960x600, Height reaches 800
            // after 40 calls, when Width is 1280.
            if (ScreenRectangle.Height < ScreenHeight)
            {
                ScreenRectangle.Width += 8;
                ScreenRectangle.Height += 5;
            }
            DetermineRectangleAndBounds();
        }
        public void Shrink()
        {
            // The floor here is a height of 200, lower than the 600 that ShrinkY allows.
            if (ScreenRectangle.Height > 200)
            {
                ScreenRectangle.Width -= 8;
                ScreenRectangle.Height -= 5;
            }
            DetermineRectangleAndBounds();
        }
        private void DetermineRectangleAndBounds()
        {
            // Centering uses the fixed 1280x800 area, not ScreenWidth and ScreenHeight; a width of
            // 960 gives X = (1280 - 960) / 2 = 160.
            ScreenRectangle.X = (1280 - ScreenRectangle.Width) / 2;
            ScreenRectangle.Y = (800 - ScreenRectangle.Height) / 2;
            UpperScreenBound = ScreenRectangle.Y;
            LowerScreenBound = ScreenRectangle.Y + ScreenRectangle.Height;
            LeftScreenBound = ScreenRectangle.X;
            RightScreenBound = ScreenRectangle.X + ScreenRectangle.Width;
            UpLeft.X = ScreenRectangle.X;
            UpLeft.Y = ScreenRectangle.Y;
        }
    }
}
