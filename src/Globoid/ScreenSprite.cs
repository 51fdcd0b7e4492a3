/*
 * Base for sprites that move down by GameHelper.MoveAmount each Update until they collide or pass
 * the bottom of the screen.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Globoid {
	public abstract class ScreenSprite {
		protected Texture2D texture;
		protected Vector2 screenLocation;

		public int Width { get; set; }
		public int Height { get; set; }
		public bool HadCollision { get; set; }

		// Set with the centre X of a column; kept as the left edge.
		public Vector2 ScreenLocation {
			get { return screenLocation; }
			// Width must be set first; with Width 64, setting X to 300 stores 268.
			set { screenLocation = new Vector2(value.X - Width / 2, value.Y); }
		}

		public virtual void LoadContent(ContentManager content) {
		}

		public virtual bool IsActive() {
			// Once the top edge reaches ScreenHeight, the sprite counts as gone even if nothing
			// hit it.
			return !HadCollision && screenLocation.Y < GameHelper.ScreenHeight;
		}

		public virtual void Update(GameTime gameTime) {
			screenLocation.Y += GameHelper.MoveAmount;
		}

		public virtual void Draw(GameTime gameTime, SpriteBatch spriteBatch) {
			spriteBatch.Draw(texture, screenLocation, Color.White);
		}
	}
}
