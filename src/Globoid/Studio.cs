/*
 * Splash screen: the image fades in by 5 alpha per update and stays until 2500 ms after the first
 * update. It then fades out by 5 per update and switches to the main menu at alpha 0.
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
	public class Studio : IGameMode {
		Texture2D background;
		Color backgroundColor = new Color(Color.White, 0);
		/// <summary>
		/// Game time of the first update; 0 means it has not been recorded yet.
		/// </summary>
		double lastUpdate = 0;

		public void Initialize() {
		}

		public void UnloadContent() {
		}

		public void LoadContent(ContentManager content) {
			background = content.Load<Texture2D>("Studio");
		}

		public void Update(GameTime gameTime) {
			if (lastUpdate == 0)
				lastUpdate = gameTime.TotalGameTime.TotalMilliseconds;
			// Before 2500 ms the image fades in to 255, which takes 51 steps of 5; after that it
			// fades back down to 0.
			if ((gameTime.TotalGameTime.TotalMilliseconds - lastUpdate) >= 2500) {
				if (backgroundColor.A > 0) {
					backgroundColor.A -= 5;
				}
				else {
					GameHelper.Game.GotoMode(Mode.MainMenu, 0, 0);
				}
			}
			else {
				if (backgroundColor.A < 255)
					backgroundColor.A += 5;
			}
		}

		public void Draw(GameTime gameTime, SpriteBatch spriteBatch) {
			spriteBatch.Draw(background, Vector2.Zero, backgroundColor);
		}
	}
}
