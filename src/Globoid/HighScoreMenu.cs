/*
 * Shows the high-score table over a title image that fades in, and goes back to the main menu on a
 * button press. Update raises the image's alpha each frame. Draw shows the rows and the back label
 * only once the image is fully opaque.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Globoid {
	public class HighScoreMenu : MenuBase {
		Texture2D background;
		/// <summary>
		/// Alpha starts at 0 and rises by 5 each Update, so it reaches exactly 255 after 51 frames,
		/// the value Draw tests for.
		/// </summary>
		Color backgroundColor = new Color(Color.White, 0);
		bool needsSelect;
		Vector2 exitVector = new Vector2(207, 553);
		Color exitBlack = new Color(Color.Black, 240);
		Color exitOther = new Color(Color.White, 60);
		Color scoreOther = new Color(Color.White, 40);

		public override void Initialize() {
		}

		public override void LoadContent(ContentManager content) {
			base.LoadContent(content);
			background = content.Load<Texture2D>("Title");
		}

		public override void Update(GameTime gameTime) {
			if (backgroundColor.A < 255)
				backgroundColor.A += 5;
			// needsSelect is set only on a frame where A, B and Space are all up, so a press still
			// held from the previous menu does nothing; the next press then plays the cue and
			// leaves once.
			if (GamePad.GetState(GameHelper.PlayerIndex).Buttons.A == ButtonState.Released && GamePad.GetState(GameHelper.PlayerIndex).Buttons.B == ButtonState.Released && Keyboard.GetState().IsKeyUp(Keys.Space)) {
				needsSelect = true;
			}
			else if (needsSelect) {
				needsSelect = false;
				GameHelper.soundBank.PlayCue("Select");
				GameHelper.Game.GotoMode(Mode.MainMenu, 1, 1);
			}
		}

		public override void Draw(GameTime gameTime, SpriteBatch spriteBatch) {
			spriteBatch.Draw(background, Vector2.Zero, backgroundColor);
			if (backgroundColor.A == 255) {
				for (int i = 0; i < GameHelper.HighScore.scores.Length; i++) {
					ScoreTuple st = GameHelper.HighScore.scores[i];
					// Rows start at y 163 and sit 70 pixels apart, so the third row (i = 2) is at
					// y 303.
					Vector2 v = new Vector2(207, 163 + i * 70);
					string line = (i + 1) + ". " + st.Name + "   level " + st.Level + "   seed " + st.Seed + "   " + st.Skill;
					spriteBatch.DrawString(menuB, line, new Vector2(v.X + 10, v.Y - 5), scoreOther);
					spriteBatch.DrawString(menuF, line, v, exitBlack);
				}
				spriteBatch.DrawString(menuB, "back", new Vector2(exitVector.X + 10, exitVector.Y - 5), exitOther);
				spriteBatch.DrawString(menuF, "back", exitVector, exitBlack);
			}
		}
	}
}
