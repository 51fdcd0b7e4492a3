/*
 * Base for menu modes: it loads the three shared fonts and gives per-frame alpha steps for fading
 * menu text in and out.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Globoid {
	public abstract class MenuBase : IGameMode {
		protected SpriteFont menuF;
		protected SpriteFont menuB;
		protected SpriteFont menuS;

		public virtual void LoadContent(ContentManager content) {
			menuF = content.Load<SpriteFont>("MenuForegroundFont");
			menuB = content.Load<SpriteFont>("MenuBackgroundFont");
			menuS = content.Load<SpriteFont>("MenuSmallFont");
		}

		public virtual void UnloadContent() {
		}

		public abstract void Initialize();
		public abstract void Update(GameTime gameTime);
		public abstract void Draw(GameTime gameTime, SpriteBatch spriteBatch);

		/// <summary>
		/// Each call moves each colour one step, through ref, so the caller's fields change: black
		/// goes from 0 to 240 in 12 steps, white from 200 to 0 in 10, other from 0 to 60 in 15;
		/// BringOut walks the same steps back.
		/// </summary>
		protected static void BringIn(ref Color black, ref Color white, ref Color other) {
			if (black.A < 240)
				black.A += 20;
			if (white.A > 0)
				white.A -= 20;
			if (other.A < 60)
				other.A += 4;
		}

		protected static void BringOut(ref Color black, ref Color white, ref Color other) {
			if (black.A > 0)
				black.A -= 20;
			if (white.A < 200)
				white.A += 20;
			if (other.A > 0)
				other.A -= 4;
		}
	}
}
