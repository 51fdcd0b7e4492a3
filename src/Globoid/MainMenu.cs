/*
 * Title screen menu. Initialize asks for a storage device if none is stored and starts the title
 * music, and the selector's callback loads the high scores from the chosen device. Update fades
 * the background in. It then either waits for a controller's A or for Space to choose the
 * controlling player, or moves a selection index with up and down and acts on it with A or Space.
 * UpdateMenuItems turns that index into color fades, and Draw renders each label in three layers
 * with those colors once the fade-in is complete.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Storage;

namespace Globoid {
	public class MainMenu : MenuBase {
		Texture2D background;
		/// <summary>
		/// Selected item: 0 start, 1 high score, 2 options, 3 exit, 4 unlock full version. Index 4
		/// can only be reached in trial mode, and the index starts at 0.
		/// </summary>
		int index;
		/// <summary>
		/// These three flags are set again only when the matching input is back at rest, so a held
		/// button or stick acts once and not on every frame.
		/// </summary>
		bool needsSelect;
		bool needsYUpChange;
		bool needsYDownChange;

		/// <summary>
		/// Passed as the state object to the storage device selector; StorageCompletedCallback does
		/// not read it.
		/// </summary>
		object stateobj = "Select storage device:";
		bool isTrial = true;
		Color backgroundColor = new Color(Color.White, 0);

		/// <summary>
		/// Each label has a position and three colors. White tints the foreground font drawn first,
		/// Other tints the offset background font, and Black tints the foreground font drawn last,
		/// on top.
		/// </summary>
		Vector2 pressAVector = new Vector2(387, 383);
		Color pressABlack = new Color(Color.Black, 240);
		Color pressAWhite = new Color(Color.LightGray, 0);
		Color pressAOther = new Color(Color.White, 60);

		/// <summary>
		/// Start's colors begin with the same values as the press-A prompt, while the other four
		/// items share a different starting set; index starts at 0, which selects start.
		/// </summary>
		Vector2 startVector = new Vector2(467, 303);
		Color startBlack = new Color(Color.Black, 240);
		Color startWhite = new Color(Color.LightGray, 0);
		Color startOther = new Color(Color.White, 60);

		Vector2 hsVector = new Vector2(507, 363);
		Color hsBlack = new Color(Color.Black, 0);
		Color hsWhite = new Color(Color.LightGray, 200);
		Color hsOther = new Color(Color.White, 0);

		Vector2 helpVector = new Vector2(547, 423);
		Color helpBlack = new Color(Color.Black, 0);
		Color helpWhite = new Color(Color.LightGray, 200);
		Color helpOther = new Color(Color.White, 0);

        Vector2 exitVector = new Vector2(587, 483);
        Color exitBlack = new Color(Color.Black, 0);
        Color exitWhite = new Color(Color.LightGray, 200);
        Color exitOther = new Color(Color.White, 0);

		Vector2 unlockVector = new Vector2(427, 543);
		Color unlockBlack = new Color(Color.Black, 0);
		Color unlockWhite = new Color(Color.LightGray, 200);
		Color unlockOther = new Color(Color.White, 0);

		public MainMenu() {
		}

		public override void Initialize() {
			// The selector opens only when no device is stored yet and the Guide is not already
			// showing; it finishes asynchronously through StorageCompletedCallback.
			if (GameHelper.device == null && !Guide.IsVisible) {
				Guide.BeginShowStorageDeviceSelector(StorageCompletedCallback, stateobj);
			}
			GameHelper.Game.PlayMusic(MusicType.Title, false);
		}

		public override void LoadContent(ContentManager content) {
			base.LoadContent(content);
			background = content.Load<Texture2D>("Title");
		}

		/// <summary>
		/// If the device comes back null, Highscore.Load returns the default table of placeholder
		/// scores.
		/// </summary>
		private void StorageCompletedCallback(IAsyncResult result) {
			GameHelper.device = Guide.EndShowStorageDeviceSelector(result);
			GameHelper.HighScore = Highscore.Load(GameHelper.device);
		}

		public override void Update(GameTime gameTime) {
			// Background alpha rises by 5 per update from 0 and reaches exactly 255 after 51
			// updates; Draw shows text only at 255.
			if (backgroundColor.A < 255)
				backgroundColor.A += 5;
			// Read again every frame, so the unlock item's drawing and the down limit follow the
			// current trial status.
			isTrial = Guide.IsTrialMode;
            if (GameHelper.NeedsPlayer) {
                // Every pad is polled; if several hold A in the same frame, the last one in loop
                // order becomes the player.
                for (PlayerIndex pi = PlayerIndex.One; pi <= PlayerIndex.Four; pi++) {
                    if (GamePad.GetState(pi).Buttons.A == ButtonState.Pressed) {
                        GameHelper.soundBank.PlayCue("Select"); 
                        GameHelper.PlayerIndex = pi;
                        GameHelper.gamer = Gamer.SignedInGamers[pi];
                        GameHelper.NeedsPlayer = false;
                    }
                }
                // Space selects PlayerIndex.One and leaves GameHelper.gamer unset. Because it is
                // checked after the pads, it overrides a pad chosen in the same frame.
                if (Keyboard.GetState().IsKeyDown(Keys.Space)) {
                    GameHelper.PlayerIndex = PlayerIndex.One;
                    GameHelper.NeedsPlayer = false;
                }
            }
            
            else {
                // needsSelect starts false, so the press that chose the player must be released
                // before it can trigger a menu item.
                if (GamePad.GetState(GameHelper.PlayerIndex).Buttons.A == ButtonState.Released) {
                    if (Keyboard.GetState().IsKeyUp(Keys.Space))
                        needsSelect = true;
                }
                // The stick counts as at rest only when its Y value is exactly 0.
                if (Keyboard.GetState().IsKeyUp(Keys.Up)) {
                    if (GamePad.GetState(GameHelper.PlayerIndex).ThumbSticks.Left.Y == 0)
                        needsYUpChange = true;
                }
                if (Keyboard.GetState().IsKeyUp(Keys.Down)) {
                    if (GamePad.GetState(GameHelper.PlayerIndex).ThumbSticks.Left.Y == 0)
                        needsYDownChange = true;
                }
                UpdateMenuItems(gameTime);
                if (GamePad.GetState(GameHelper.PlayerIndex).Buttons.A == ButtonState.Pressed || Keyboard.GetState().IsKeyDown(Keys.Space)) {
					if (needsSelect) {
						needsSelect = false;
						GameHelper.soundBank.PlayCue("Select");
						if (index == 0)
							GameHelper.Game.GotoMode(Mode.Wave, 1, 1);
						else if (index == 1)
							GameHelper.Game.GotoMode(Mode.HighScore, 1, 1);
						else if (index == 2)
							GameHelper.Game.GotoMode(Mode.OptionsMenu, 1, 1);
						else if (index == 3) {
							// Exit clears the screen to black and stops the music before calling
							// Game.Exit.
							GameHelper.Game.GraphicsDevice.Clear(Color.Black);
							GameHelper.Game.PlayMusic(MusicType.Stop, false);
							GameHelper.Game.Exit();
						}
						else if (index == 4) {
							// If opening the marketplace throws GamerPrivilegeException, a
							// one-pane, online-only sign-in is shown instead; in both cases the
							// selection returns to start.
							try { Guide.ShowMarketplace(GameHelper.PlayerIndex); }
							catch (GamerPrivilegeException) { Guide.ShowSignIn(1, true); }
							index = 0;
						}
					}
				}
				if (Keyboard.GetState().IsKeyDown(Keys.Down) || GamePad.GetState(GameHelper.PlayerIndex).ThumbSticks.Left.Y < 0) {
					if (needsYDownChange) {
						needsYDownChange = false;
						GameHelper.soundBank.PlayCue("Menu");
						// Each move clears both direction flags, so both directions must return to
						// rest before the next move.
						needsYUpChange = false;
						needsYDownChange = false;
						// Down stops at 4 in trial mode and at 3 otherwise. For example, at index
						// 3 in the full version a down press only plays the sound.
						int maxDown = isTrial ? 4 : 3;
						if (index < maxDown)
							index++;
					}
				}
				if (Keyboard.GetState().IsKeyDown(Keys.Up) || GamePad.GetState(GameHelper.PlayerIndex).ThumbSticks.Left.Y > 0) {
					if (needsYUpChange) {
						needsYUpChange = false;
						GameHelper.soundBank.PlayCue("Menu");
						needsYUpChange = false;
						needsYDownChange = false;
						if (index > 0)
							index--;
					}
				}
			}
			
		}

		/// <summary>
		/// Each update, the item at index goes through BringIn and the other four go through
		/// BringOut; an index outside 0 to 4 updates none of them.
		/// </summary>
		private void UpdateMenuItems(GameTime gameTime) {
			if (index == 0) {
				BringIn(ref startBlack, ref startWhite, ref startOther);
				BringOut(ref hsBlack, ref hsWhite, ref hsOther);
				BringOut(ref helpBlack, ref helpWhite, ref helpOther);
                BringOut(ref exitBlack, ref exitWhite, ref exitOther);
				BringOut(ref unlockBlack, ref unlockWhite, ref unlockOther);
			}
			else if (index == 1) {
				BringOut(ref startBlack, ref startWhite, ref startOther);
				BringIn(ref hsBlack, ref hsWhite, ref hsOther);
				BringOut(ref helpBlack, ref helpWhite, ref helpOther);
                BringOut(ref exitBlack, ref exitWhite, ref exitOther);
				BringOut(ref unlockBlack, ref unlockWhite, ref unlockOther);
			}
			else if (index == 2) {
				BringOut(ref startBlack, ref startWhite, ref startOther);
				BringOut(ref hsBlack, ref hsWhite, ref hsOther);
				BringIn(ref helpBlack, ref helpWhite, ref helpOther);
                BringOut(ref exitBlack, ref exitWhite, ref exitOther);
				BringOut(ref unlockBlack, ref unlockWhite, ref unlockOther);
			}
			else if (index == 3) {
				BringOut(ref startBlack, ref startWhite, ref startOther);
				BringOut(ref hsBlack, ref hsWhite, ref hsOther);
				BringOut(ref helpBlack, ref helpWhite, ref helpOther);
                BringIn(ref exitBlack, ref exitWhite, ref exitOther);
				BringOut(ref unlockBlack, ref unlockWhite, ref unlockOther);
			}
			else if (index == 4) {
				BringOut(ref startBlack, ref startWhite, ref startOther);
				BringOut(ref hsBlack, ref hsWhite, ref hsOther);
				BringOut(ref helpBlack, ref helpWhite, ref helpOther);
                BringOut(ref exitBlack, ref exitWhite, ref exitOther);
				BringIn(ref unlockBlack, ref unlockWhite, ref unlockOther);
			}

		}

		public override void Draw(GameTime gameTime, SpriteBatch spriteBatch) {
			spriteBatch.Draw(background, Vector2.Zero, backgroundColor);
			if (backgroundColor.A == 255) {
				// Until a player is chosen, only the prompt is drawn.
				if (GameHelper.NeedsPlayer) {
					spriteBatch.DrawString(menuF, "press A to start", pressAVector, pressAWhite);
					spriteBatch.DrawString(menuB, "press A to start", new Vector2(pressAVector.X + 10, pressAVector.Y - 5), pressAOther);
					spriteBatch.DrawString(menuF, "press A to start", pressAVector, pressABlack);
				}

				else {
					// Each label is drawn as the foreground font in its White color, then the
					// background font 10 right and 5 up in its Other color, then the foreground
					// font again in its Black color.
					spriteBatch.DrawString(menuF, "start", startVector, startWhite);
					spriteBatch.DrawString(menuB, "start", new Vector2(startVector.X + 10, startVector.Y - 5), startOther);
					spriteBatch.DrawString(menuF, "start", startVector, startBlack);
					spriteBatch.DrawString(menuF, "high score", hsVector, hsWhite);
					spriteBatch.DrawString(menuB, "high score", new Vector2(hsVector.X + 10, hsVector.Y - 5), hsOther);
					spriteBatch.DrawString(menuF, "high score", hsVector, hsBlack);
					spriteBatch.DrawString(menuF, "options", helpVector, helpWhite);
					spriteBatch.DrawString(menuB, "options", new Vector2(helpVector.X + 10, helpVector.Y - 5), helpOther);
                    spriteBatch.DrawString(menuF, "options", helpVector, helpBlack);
                    spriteBatch.DrawString(menuF, "exit", exitVector, exitWhite);
                    spriteBatch.DrawString(menuB, "exit", new Vector2(exitVector.X + 10, exitVector.Y - 5), exitOther);
                    spriteBatch.DrawString(menuF, "exit", exitVector, exitBlack);
					// The unlock label appears only in trial mode, the same condition under which
					// Update lets the index reach 4.
					if (isTrial) {
						spriteBatch.DrawString(menuF, "unlock full version", unlockVector, unlockWhite);
						spriteBatch.DrawString(menuB, "unlock full version", new Vector2(unlockVector.X + 10, unlockVector.Y - 5), unlockOther);
						spriteBatch.DrawString(menuF, "unlock full version", unlockVector, unlockBlack);
					}
				}
			}
		}
	}
}
