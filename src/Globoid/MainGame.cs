/*
 * Sets up the window, sprite batch and XACT audio, then hands each frame's update and draw to the
 * current game mode. Modes reach GotoMode through GameHelper.Game, and they share the sound bank
 * through GameHelper.soundBank.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;

namespace Globoid {
	public class MainGame : Game {
		GraphicsDeviceManager graphics;
		SpriteBatch spriteBatch;
		AudioEngine audioEngine;
		WaveBank waveBank;
		IGameMode currentMode;
		Cue music;
		MusicType musicType = MusicType.Stop;

		public MainGame() {
			graphics = new GraphicsDeviceManager(this);
			graphics.PreferredBackBufferWidth = GameHelper.ScreenWidth;
			graphics.PreferredBackBufferHeight = GameHelper.ScreenHeight;
			Content.RootDirectory = "Content";
			GameHelper.Game = this;
		}

		protected override void LoadContent() {
			spriteBatch = new SpriteBatch(GraphicsDevice);
			audioEngine = new AudioEngine("Content/Globoid.xgs");
			waveBank = new WaveBank(audioEngine, "Content/Globoid.xwb");
			GameHelper.soundBank = new SoundBank(audioEngine, "Content/Globoid.xsb");
			GotoMode(Mode.Studio, 0, 0);
		}

		// Every caller passes two ints (1, 1 from the menus, 0, 0 otherwise); nothing reads them.
		public void GotoMode(Mode mode, int first, int second) {
			IGameMode next = null;
			switch (mode) {
				case Mode.Studio: next = new Studio(); break;
				case Mode.MainMenu: next = new MainMenu(); break;
				case Mode.OptionsMenu: next = new OptionsMenu(); break;
				case Mode.Help: next = new HowToPlay(); break;
				case Mode.Wave: next = new Wave(GameHelper.Seed, GameHelper.Skill); break;
				case Mode.HighScore: next = new HighScoreMenu(); break;
			}
			// The new mode is initialized and loaded before it becomes current, so the next Update
			// or Draw never sees it half ready.
			next.Initialize();
			next.LoadContent(Content);
			currentMode = next;
		}

		public void PlayMusic(MusicType type, bool flag) {
			// Asking for the type already playing does nothing, so callers can request music every
			// frame without restarting it; the cue name is the enum value's name.
			if (type == musicType && music != null && music.IsPlaying)
				return;
			if (music != null)
				music.Stop(AudioStopOptions.Immediate);
			music = null;
			musicType = type;
			if (type != MusicType.Stop) {
				music = GameHelper.soundBank.GetCue(type.ToString());
				music.Play();
			}
		}

		protected override void Update(GameTime gameTime) {
			// The XACT engine is updated each frame, ahead of the mode, so cues keep advancing.
			audioEngine.Update();
			currentMode.Update(gameTime);
			base.Update(gameTime);
		}

		protected override void Draw(GameTime gameTime) {
			GraphicsDevice.Clear(Color.Black);
			// NonPremultiplied blending lets the menus fade text and images just by changing the
			// colour's alpha.
			spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
			currentMode.Draw(gameTime, spriteBatch);
			spriteBatch.End();
			base.Draw(gameTime);
		}
	}
}
