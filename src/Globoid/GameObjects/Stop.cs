/*
 * Sprite that loads the "Stop" texture and takes its width and height from that texture.
 */
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;

namespace Globoid {
    public class Stop : ScreenSprite {

		public override void LoadContent(ContentManager content) {
			texture = content.Load<Texture2D>("Stop");
			Width = texture.Width;
			Height = texture.Height;
		}
    }
}
