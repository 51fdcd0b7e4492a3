/*
 * A scrolling sprite drawn with the Path texture, whose size is taken from that texture so
 * ScreenLocation can centre it.
 */
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Globoid {
	public class MazePath : ScreenSprite {

		public override void LoadContent(ContentManager content) {
			texture = content.Load<Texture2D>("Path");
			Width = texture.Width;
			Height = texture.Height;
		}
	}
}
