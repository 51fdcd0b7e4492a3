/*
 * Help screen mode: the background fades in, and then a "back" label appears. Pressing A, B or
 * Space while startSelected is set plays the select cue, switches to the options menu and clears
 * IsActive. A press only counts after all three inputs have been released at least once, so a
 * button still held from the previous screen does not leave this screen at once.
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
	public class HowToPlay : IGameMode {
		Texture2D background;
		Color backgroundColor = new Color(Color.White, 0);
		bool needsSelect;
		bool startSelected = true;
		Vector2 exitVector = new Vector2(207, 553);
		Color exitBlack = new Color(Color.Black, 240);
		Color exitOther = new Color(Color.White, 60);
		SpriteFont menuF;
		SpriteFont menuB;

		public HowToPlay() {
		}

		public void Initialize() {
			IsActive = true;
		}

		public bool IsActive { get; private set; }

		public void LoadContent(ContentManager content) {
			background = content.Load<Texture2D>("how");
			menuF = content.Load<SpriteFont>("MenuForegroundFont");
			menuB = content.Load<SpriteFont>("MenuBackgroundFont");
		}

		public void UnloadContent() {
		}

		/// <summary>
		/// Moves each alpha toward its target: black rises by 20 while under 240, white falls by 20
		/// while above 0, and other rises by 4 while under 60.
		/// </summary>
		private static void BringIn(ref Color black, ref Color white, ref Color other) {
			if (black.A < 240)
				black.A += 20;
			if (white.A > 0)
				white.A -= 20;
			if (other.A < 60)
				other.A += 4;
		}

		public void Update(GameTime gameTime) {
			// Adding 5 per update from 0 reaches exactly 255 after 51 updates, which is the value
			// Draw waits for before showing the label.
			if (backgroundColor.A < 255)
				backgroundColor.A += 5;
			if (GamePad.GetState(GameHelper.PlayerIndex).Buttons.A == ButtonState.Released && GamePad.GetState(GameHelper.PlayerIndex).Buttons.B == ButtonState.Released && Keyboard.GetState().IsKeyUp(Keys.Space)) {
				needsSelect = true;
			}
			BringIn(ref exitBlack, ref exitBlack, ref exitBlack);

			if (GamePad.GetState(GameHelper.PlayerIndex).Buttons.A == ButtonState.Pressed || GamePad.GetState(GameHelper.PlayerIndex).Buttons.B == ButtonState.Pressed || Keyboard.GetState().IsKeyDown(Keys.Space)) {
				if (needsSelect) {
					needsSelect = false;
					GameHelper.soundBank.PlayCue("Select");
					if (startSelected) {
						GameHelper.Game.GotoMode(Mode.OptionsMenu, 1, 1);
						IsActive = false;
					}
				}
			}
		}

		public void Draw(GameTime gameTime, SpriteBatch spriteBatch) {
			spriteBatch.Draw(background, Vector2.Zero, backgroundColor);
			if (backgroundColor.A == 255) {
				// The background font is drawn 10 pixels right and 5 up, under the foreground
				// label.
				spriteBatch.DrawString(menuB, "back", new Vector2(exitVector.X + 10, exitVector.Y - 5), exitOther);
				spriteBatch.DrawString(menuF, "back", exitVector, exitBlack);
			}
		}
	}
}
