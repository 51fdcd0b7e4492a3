/*
 * Shows a short particle burst of one colour at a given point. The constructor builds a
 * 25-particle engine there, LoadContent loads and starts it, and Update and Draw hand each frame
 * to it.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Globoid
{
    public class SmallExplosion : ScreenSprite
    {
        private ParticleEngine pe;
        public SmallExplosion(float x, float y, Color c)
        {
            screenLocation.X = x;
            screenLocation.Y = y;
            pe = new ParticleEngine(25, screenLocation, c);

        }



        public override bool IsActive()
        {
            // Counting the engine keeps the sprite active until its particles finish, even after
            // the base sprite has gone inactive.
            return (base.IsActive() || pe.IsActive());
        }

        public override void LoadContent(ContentManager content)
        {
            pe.LoadContent(content);
            pe.Start();
        }
        public override void Update(GameTime gameTime)
        {

            if (this.pe != null)
            {
                // update our explosion particle engine
                pe.Update(gameTime);
            }
            base.Update(gameTime);
        }
        public override void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            pe.Draw(gameTime, spriteBatch);
        }

    }
}
