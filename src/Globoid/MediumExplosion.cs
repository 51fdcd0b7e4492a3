/*
 * Draws an explosion as a particle engine at the given point in colour c; the engine only starts
 * in LoadContent, and Update and Draw hand each frame to it.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Globoid
{
    public class MediumExplosion : ScreenSprite
    {
        private ParticleEngine pe;
        public MediumExplosion(float x, float y, Color c)
        {
            screenLocation.X = x;
            screenLocation.Y = y;
            pe = new ParticleEngine(50, screenLocation, c);
        }

        public override bool IsActive()
        {
            // Stays active until both the base sprite and the particles have finished.
            return (base.IsActive() || pe.IsActive());
        }

        public override void LoadContent(ContentManager content)
        {
            pe.LoadContent(content);
            pe.Start();
        }

        public override void Update(GameTime gameTime)
        {
            pe.Update(gameTime);
            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            pe.Draw(gameTime, spriteBatch);
        }
    }
}
