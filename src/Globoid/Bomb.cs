/*
 * Bomb sprite: LoadContent loads the "Bomb" texture and sets the sprite's size to that texture's
 * pixel width and height.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Storage;

namespace Globoid {
	public class Bomb : ScreenSprite {

		public override void LoadContent(ContentManager content) {
			texture = content.Load<Texture2D>("Bomb");
			// Width and Height hold real values only after LoadContent has run.
			Width = texture.Width;
			Height = texture.Height;
		}
	}
}
