/*
 * A burst effect. Start fills the list with count particles at the engine's screen location, each
 * with a random velocity and lifetime. Once running, Update and Draw forward to every particle.
 * LoadContent must run before Start, since each particle is handed the image field when it is
 * created. The engine counts as active while any of its particles is.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Globoid
{
    public class ParticleEngine : ScreenSprite
    {
        const float Gravity = -.05f, YMax = 14f, XMax = 12f, MinLife = 2000;

        Texture2D image;
        int count;
        Color color;
        bool running;

        List<Particle> particles = new List<Particle>();

        public ParticleEngine(int count, Vector2 loc, Color c)
        {
            this.count = count;
            this.screenLocation = loc;
            this.color = c;
        }

        public void Start()
        {
            this.running = true;
            this.particles.Clear();

            for (int i = 0; i < count; i++)
                AddParticle(screenLocation);
        }

        void AddParticle(Vector2 loc)
        {
           // x and y fall in [-0.5, 0.5), so after scaling by XMax and YMax the velocity lies
           // within ±6 horizontally and ±7 vertically. The lifetime lies in [2000, 4000); for
           // example, a draw of 0.25 gives 2500.
           double x=(GameHelper.random.NextDouble()-.5),
                  y=(GameHelper.random.NextDouble()-.5);


            particles.Add(new Particle(
                Gravity,
                image,
                new Vector2((float)(x * XMax), (float)(y * YMax)),
                loc,
                (float)(MinLife + (GameHelper.random.NextDouble() * MinLife)),
                color));
        }

        #region ScreenSprite Members

        /// <summary>
        /// An empty list, as before Start is called, yields false.
        /// </summary>
        public override bool IsActive()
        {
            foreach (Particle p in particles)
                if (p.IsActive()) return true;

            return false;
        }

        public override void LoadContent(ContentManager content)
        {
            image = content.Load<Texture2D>("Small");
            Width = image.Width;
            Height = image.Height;
        }

        public override void Update(GameTime gameTime)
        {
            if (!running) return;

            foreach (Particle p in particles)
                p.Update(gameTime);
        }

        public override void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            if (!running) return;

            foreach (Particle p in particles)
                p.Draw(gameTime, spriteBatch);
        }
        #endregion

    }
}
