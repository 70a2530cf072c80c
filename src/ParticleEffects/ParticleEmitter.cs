using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace ParticleEffects
{

    /// <summary>
    /// Does not inherit from DrawableGameComponent
    ///  since the game itself must draw hundreds of Particles
    /// </summary>
    class ParticleEmitter
    {
        List<Particle> particle;
        public bool Active = false;
        public Vector2 v2Origin;
        uint iMaxParticles;
        public double dNextEmission;
        public ParticleEmitter(ContentManager Content, ref GameTime gameTime, Vector2 v2Origin)
        {
            this.v2Origin = v2Origin;
            iMaxParticles = 50;
            particle = new List<Particle>();
            Active = false;
        }

        public void Update(ContentManager Content, ref GameTime gameTime)
        {
            Particle pNew;
            // is it time for a new Particle?
            if (gameTime.TotalGameTime.TotalMilliseconds > dNextEmission)
            {
                // add only if emitter is not saturated
                if (particle.Count < iMaxParticles)
                {
                    pNew = new Particle(Content, ref gameTime, v2Origin); //P
                    particle.Add(pNew);
                }
                // The next emission is scheduled 50 ms ahead even when saturated, so at most one
                // particle joins per 50 ms. With 50 maximum, the pool is full after about 2.5 s.
                dNextEmission = gameTime.TotalGameTime.TotalMilliseconds + 50; //P
            }
            foreach (Particle p in particle)
            {
                p.Update(ref gameTime);
                // Expired particles restart only while Active. Otherwise they stay in the list and
                // are still updated and drawn.
                if (!p.Active && Active == true)
                {
                    // reuse this element instead of removing it
                    //  don't reallocate memory every update
                    p.Initialize(ref gameTime, v2Origin); //P
                }
            }
        }

        public void Draw(ref SpriteBatch spriteBatch)
        {
            foreach (Particle p in particle)
            {
                p.Draw(ref spriteBatch);
            }
        }
    }
}
