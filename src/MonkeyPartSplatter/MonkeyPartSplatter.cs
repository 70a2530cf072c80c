/*
 * Simulates a burst of body parts. Load stores the textures and grid sizes, and Activate creates a
 * random number of BodyPart objects at one point and flings each with random velocity, spin and
 * scale speed. Update advances only the parts still moving, and those parts drop BloodSplatter
 * marks into the shared Splatters list. Done becomes true once no part is moving, and Draw renders
 * the splatters first with the parts on top. Load must run before Activate, because Activate reads
 * the textures and grid sizes that Load stores.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace MonkeyPartSplatter
{
    /// <summary>
    /// A fixed blood mark whose origin is the centre of its source cell, so it rotates about its
    /// middle.
    /// </summary>
    public class BloodSplatter
    {
        public Vector2 Pos;
        public float Rotation;
        public Rectangle SourceRect;
        public Vector2 Origin;
        public BloodSplatter(Rectangle Source, Vector2 Pos, float Rotation)
        {
            this.SourceRect = Source;
            this.Origin = new Vector2(SourceRect.Width / 2, SourceRect.Height / 2);
            this.Pos = Pos;
            this.Rotation = Rotation;
        }

    }

    public class BodyPart
    {
        public Rectangle TextRec;
        public Vector2 Position;
        public Vector2 Velocity;
        public Vector2 Offset;
        public float Scale;
        public bool ScaleUp;
        public float ScaleSpeed;
        public float RotationSpeed;
        public bool Moving;
        public float Rotation;
        /// <summary>
        /// X and Y hold the blood sheet's grid counts, and Width and Height hold the size of one
        /// cell; a 256x128 sheet with counts 4 and 2 gives 64x64 cells.
        /// </summary>
        Rectangle SplatterDim;
        float MaxScale = 1;

        public BodyPart(ref Random rand, int Width, int Height, ref Texture2D SpriteSheet, int BloodW, int BloodH, ref Texture2D BloodSpriteSheet, float maxScale)
        {
            MaxScale = maxScale;
            SplatterDim = new Rectangle(BloodW, BloodH, BloodSpriteSheet.Width / BloodW, BloodSpriteSheet.Height / BloodH);
            // Picks one random cell of the body-part sheet, so each part shows a random piece.
            TextRec = new Rectangle(rand.Next(Width) * (SpriteSheet.Width / Width), rand.Next(Height) * (SpriteSheet.Height / Height), SpriteSheet.Width / Width, SpriteSheet.Height / Height);
            Position = Vector2.Zero;
            Velocity = Vector2.Zero;
            Offset = new Vector2(TextRec.Width / 2, TextRec.Height / 2);
            Rotation = 0;
            RotationSpeed = 0;
            Scale = 0;
            ScaleSpeed = 0;
            Moving = false;
            ScaleUp = false;
        }

        /// <summary>
        /// Each velocity axis gets a random sign and a magnitude below 4. Spin is up to 0.2 radians
        /// per update in either direction, and scale speed is below 0.25.
        /// </summary>
        public void Activate(ref Random Rand, Vector2 EmitterPos)
        {
            Moving = true;
            Position = EmitterPos;
            Velocity.X = (float)(((Rand.Next(2) == 1) ? 1 : -1) * Rand.NextDouble() * 4);
            Velocity.Y = (float)(((Rand.Next(2) == 1) ? 1 : -1) * Rand.NextDouble() * 4);
            Rotation = (float)(Rand.NextDouble() * MathHelper.TwoPi);
            RotationSpeed = (float)Rand.NextDouble() / 5 * ((Rand.Next(2) == 1) ? 1 : -1);
            ScaleSpeed = (float)Rand.NextDouble() / 4;
            Scale = 1;
            ScaleUp = true;
        }

        public void Update(ref Random Rand, ref List<BloodSplatter> Splatters)
        {
            // Velocity and spin lose 3% per update and scale speed loses 1%, so a part starting at
            // speed 4 falls below 1 after about 46 updates.
            Position += Velocity;
            float velRatio = .97f;
            Velocity *= velRatio;
            RotationSpeed *= velRatio;
            ScaleSpeed *= (velRatio+.02f);

            // Once Moving is false, BodyPartExplosion stops calling this Update, so the part
            // freezes where it is.
            if (Velocity.Length() < 1 && ScaleSpeed < .05f && RotationSpeed < .01f)
            {
                Moving = false;
            }
            Rotation += RotationSpeed;

            // Scale pulses: it grows until it exceeds 15 times the current scale speed, then
            // shrinks until it drops below MaxScale. Each time it turns back up while the part
            // moves faster than 0.2, a random blood cell is stamped at the part's position and
            // rotation.
            if (ScaleUp)
            {
                Scale += ScaleSpeed;
                if (Scale > ScaleSpeed * 15)
                {
                    ScaleUp = false;
                }
            }
            else
            {
                Scale -= ScaleSpeed;
                if (Scale < MaxScale)
                {
                    ScaleUp = true;
                    if(Velocity.Length() > .2f)
                        Splatters.Add(new BloodSplatter(new Rectangle(Rand.Next(SplatterDim.X) * SplatterDim.Width, Rand.Next(SplatterDim.Y) * SplatterDim.Height, SplatterDim.Width, SplatterDim.Height), Position, Rotation));
                }


            }
        }

        /// <summary>
        /// Draws the part's own source cell about its centre at layer depth 1.
        /// </summary>
        public void Draw(ref SpriteBatch sprite, ref Texture2D BodyText)
        {
            sprite.Draw(BodyText, Position, TextRec, Color.White, Rotation, Offset, Scale, SpriteEffects.None, 1);
        }
    }

    class BodyPartExplosion
    {
        public Vector2 Position;
        public Texture2D Texture;
        public Texture2D BloodTexture;


        List<BodyPart> Parts = new List<BodyPart>();
        public List<BloodSplatter> Splatters = new List<BloodSplatter>();
        Random Rand;

        int numRows;
        int numColums;

        int numBloodRows;
        int numBloodColums;

        public bool Done = false;
        public bool Drawn = false;

        public void Load(ref Texture2D Texture, ref Texture2D BloodTexture, int numRow, int numCol, int numBloodR, int numBloodCol, int NumParts)
        {
            numBloodRows = numBloodR;
            numBloodColums = numBloodCol;

            numRows = numRow;
            numColums = numCol;

            Parts = new List<BodyPart>();
            Rand = new Random();

            this.BloodTexture = BloodTexture;
            this.Texture = Texture;
            Splatters = new List<BloodSplatter>();

            // Setting Done and Drawn to true leaves a loaded but not yet activated explosion idle.
            Done = true;
            Drawn = true;
        }

        public void Activate(Vector2 inPos, float inScale)
        {
            Rand = new Random();
            Parts = new List<BodyPart>();
            for (int i = 0; i < Rand.Next(8) + 4; i++)
            {
                Parts.Add(new BodyPart(ref Rand, numRows, numColums, ref Texture, numBloodRows, numBloodColums, ref BloodTexture,inScale));
            }

            Position = inPos;

            for (int i = 0; i < Parts.Count; i++)
            {
                Parts[i].Activate(ref Rand, Position);
            }

            // Splatters from any earlier burst are discarded when a new burst starts.
            Splatters = new List<BloodSplatter>();
            Done = false;
            Drawn = false;
        }

        public void Update()
        {
            // Done starts true on each call and is cleared by any part that is still moving.
            Done = true;
            for (int i = 0; i < Parts.Count; i++)
            {

                if (Parts[i].Moving)
                {
                    Done = false;
                    Parts[i].Update(ref Rand, ref Splatters);

                }
            }
        }

        public void Draw(ref SpriteBatch Sprite)
        {
            for (int i = 0; i < Splatters.Count; i++)
            {
                Sprite.Draw(BloodTexture, Splatters[i].Pos, Splatters[i].SourceRect, Color.White, Splatters[i].Rotation, Splatters[i].Origin, 1, SpriteEffects.None, 0);
            }

            for (int i = 0; i < Parts.Count; i++)
            {
                Parts[i].Draw(ref Sprite,ref Texture);   
            }
        }

    }
}
