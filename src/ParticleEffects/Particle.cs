using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace ParticleEffects
{
    class Particle
    {
        Texture2D t2dImage; //P
        Vector2 v2Origin;
        Vector2 v2Position;
        Vector2 v2Heading;
        float fScale;
        float fScaleDelta;
        float fRotation;
        float fRotationDelta;
        float fOpacity;
        Color clr;
        double dTimeBegin;
        double dTimeToLive;
        bool bActive;

        System.Random rnd;
        public Particle(ContentManager Content, ref GameTime gameTime,
          Vector2 v2Origin)
        {
            // ContentManager caches by asset name, so all particles share one smoke texture.
            t2dImage = Content.Load<Texture2D>("smoke"); //P
            rnd = new System.Random(); //P
            this.v2Origin = v2Origin;
            // create a new image with full opacity and white tint
            clr = new Color(new Vector4(1, 1, 1, 1));
            // Construction and emitter reuse share this single reset of position, motion, lifetime
            // and opacity.
            Initialize(ref gameTime, v2Origin);
        }

        public void Initialize(ref GameTime gameTime, Vector2 Origin)
        {
            v2Position = Origin;
            fOpacity = 1;
            fScale = 0.1f;
            // generate a scale delta between 0 and 0.03
            fScaleDelta = ((float)rnd.Next(0, 10)) / 300;
            // generate an original angle between 0 and 2* PI
            fRotation = (float)(rnd.Next(0, 360) * System.Math.PI / 180);
            // rotate between -0.01 and 0.01
            fRotationDelta = ((float)rnd.Next(0, 200) - 100) / 10000;
            // track time by use of TotalMilliseconds
            dTimeBegin = gameTime.TotalGameTime.TotalMilliseconds;
            // live between 0.3 and 0.6 seconds
            dTimeToLive = rnd.Next(300, 600);
            v2Heading = new Vector2();
            // basically creat a random mass center for the particles vector
            v2Heading.X = (float)(rnd.Next(0, 300) - 150) / 1000;
            // A negative Y moves the particle up the screen. The step is applied once per Update
            // rather than per millisecond, so speed follows the update rate: 0.75 to 1.2 px per
            // update.
            v2Heading.Y = (float)rnd.Next(750, 1200) / -1000;
            bActive = true;
        }

        public void Update(ref GameTime gameTime)
        {
            // take current position and add heading vector
            v2Position += v2Heading;
            // slowly reduce the upward speed
            v2Heading.Y *= 0.999f;
            // fade out to 0 over the particle's lifetime
            fOpacity = 1 - (float)(
              (gameTime.TotalGameTime.TotalMilliseconds -
              dTimeBegin) / dTimeToLive);
            // The alpha falls linearly, so at half the lifetime it is 0.5.
            clr = new Color(new Vector4(1, 1, 1, fOpacity));
            // increasingly get bigger
            fScale += fScaleDelta;
            // spin
            fRotation += fRotationDelta;

            // This only marks the particle expired. The emitter decides whether to restart it.
            if (gameTime.TotalGameTime.TotalMilliseconds >
              dTimeBegin + dTimeToLive)
                bActive = false;
        }

        public void Draw(ref SpriteBatch spriteBatch)
        {
            // The particle rotates and scales about point (50,50) of the texture, at layer depth
            // 1.
            spriteBatch.Draw(t2dImage, v2Position,
            null,
            clr, fRotation, new Vector2(50, 50), fScale,
              SpriteEffects.None, 1);
        }

        public bool Active
        {
            get { return bActive; }
        }
    }
}
