/*
 * Single particle. Each update it moves by its speed, has gravity subtracted from its vertical
 * speed, and lowers its alpha by 1 until 0. It stops drawing once more than life milliseconds have
 * passed since its first update.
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
	public class Particle : ScreenSprite {
		Texture2D cell;
		Vector2 speed;
		float gravity;
		float life;
		/// <summary>
		/// A value of 0 means not started; the first Update stores the game time here.
		/// </summary>
		float startTime = 0;
		float lastUpdate;
		Color color;

		public Particle(float gravity, Texture2D image, Vector2 speed, Vector2 loc, float life, Color c) {
			this.cell = image;
			Width = cell.Width;
			Height = cell.Height;
			this.life = life;
			this.gravity = gravity;
			this.screenLocation = loc;
			this.speed = speed;
			this.color = c;
		}

		public override bool IsActive() {
			// For example, with life 500 and a first update at 1000 ms, the particle is inactive
			// once an update records more than 1500 ms.
			if ((lastUpdate - startTime) > life)
				return false;
			return true;
		}

		public override void Update(GameTime gameTime) {
			lastUpdate = (float)gameTime.TotalGameTime.TotalMilliseconds;
			if (startTime == 0)
				startTime = lastUpdate;
			screenLocation.X += speed.X;
			screenLocation.Y += speed.Y;
			speed.Y -= gravity;
			if (color.A > 0)
				color.A--;
		}

		public override void Draw(GameTime gameTime, SpriteBatch spriteBatch) {
			if (IsActive())
				spriteBatch.Draw(cell, screenLocation, color);
		}
	}
}
