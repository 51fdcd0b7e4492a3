/*
 * A pause overlay whose background fades in over successive updates before a resume option and a
 * quit option appear. Keyboard and game pad input are edge-triggered: each action fires once per
 * press, and the needs flags re-arm when the key, button or stick returns to rest. Choosing resume
 * switches to wave music and clears IsActive, while choosing quit goes to the main menu.
 * Initialize sets IsActive and starts title music.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Globoid
{
    public class PauseMenu : MenuBase
    {
        Texture2D background;

        /// <summary>
        /// Starts fully transparent. Update raises alpha by 5 per call, reaching exactly 255 after
        /// 51 calls, and the options are drawn only from then on.
        /// </summary>
        Color backgroundColor = new Color(Color.White, 0);

        /// <summary>
        /// needsSelect and the Y flags record whether the input has been seen released since it was
        /// last used. Because needsSelect starts false, a press still held on arrival does not
        /// select, and a held stick does not repeat.
        /// </summary>
        bool startSelected = true, needsSelect, needsYUpChange, needsYDownChange;
        Vector2 startVector = new Vector2(522 - 15, 378 - 15),
                 exitVector = new Vector2(562 - 15, 438 - 15);

        Color startBlack = new Color(Color.Black, 240), startWhite = new Color(Color.LightGray, 0), startOther = new Color(Color.White, 60),
              exitBlack = new Color(Color.Black, 0), exitWhite = new Color(Color.LightGray, 200), exitOther = new Color(Color.White, 0);

        public PauseMenu()
        {
        }

        public override void Initialize()
        {
            this.IsActive = true;
            GameHelper.Game.PlayMusic(MusicType.Title, false);
        }

        public bool IsActive { get; private set; }

        public override void LoadContent(ContentManager content)
        {
            base.LoadContent(content);
            background = content.Load<Texture2D>("Title");
        }

        public override void Update(GameTime gameTime)
        {
            if (backgroundColor.A < 255)
                backgroundColor.A += 5;

            if (GamePad.GetState(GameHelper.PlayerIndex).Buttons.A == ButtonState.Released && Keyboard.GetState().IsKeyUp(Keys.Space))
            {
                needsSelect = true;
            }
            // Both direction flags re-arm only when the key is up and the stick's Y is also
            // exactly zero.
            if (Keyboard.GetState().IsKeyUp(Keys.Up) && GamePad.GetState(GameHelper.PlayerIndex).ThumbSticks.Left.Y == 0)
            {
                needsYUpChange = true;
            }
            if (Keyboard.GetState().IsKeyUp(Keys.Down) && GamePad.GetState(GameHelper.PlayerIndex).ThumbSticks.Left.Y == 0)
            {
                needsYDownChange = true;
            }

            // Every update passes the selected item's colors to BringIn and the other item's
            // colors to BringOut.
            if (startSelected)
            {
                BringIn(ref startBlack, ref startWhite, ref startOther);
                BringOut(ref exitBlack, ref exitWhite, ref exitOther);
            }
            else
            {
                BringOut(ref startBlack, ref startWhite, ref startOther);
                BringIn(ref exitBlack, ref exitWhite, ref exitOther);
            }

            if (GamePad.GetState(GameHelper.PlayerIndex).Buttons.A == ButtonState.Pressed || Keyboard.GetState().IsKeyDown(Keys.Space))
            {
                if (needsSelect)
                {
                    needsSelect = false;
                    GameHelper.soundBank.PlayCue("Select");

                    if (startSelected)
                    {
                        GameHelper.Game.PlayMusic(MusicType.Wave, false);
                        this.IsActive = false;
                    }
                    else
                        GameHelper.Game.GotoMode(Mode.MainMenu, 1, 1);
                }
            }

            // Down is checked before Up, so if both fire in the same update with both flags armed,
            // resume ends up selected.
            if (Keyboard.GetState().IsKeyDown(Keys.Down) || GamePad.GetState(GameHelper.PlayerIndex).ThumbSticks.Left.Y < 0)
            {
                if (needsYDownChange)
                {
                    GameHelper.soundBank.PlayCue("Menu");
                    needsYDownChange = false;
                    startSelected = false;
                }
            }
            if (Keyboard.GetState().IsKeyDown(Keys.Up) || GamePad.GetState(GameHelper.PlayerIndex).ThumbSticks.Left.Y > 0)
            {
                if (needsYUpChange)
                {
                    GameHelper.soundBank.PlayCue("Menu");
                    needsYUpChange = false;
                    startSelected = true;
                }
            }
        }

        public override void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(background, Vector2.Zero, backgroundColor);

            if (backgroundColor.A == 255)
            {
                // Each label is drawn three times: first menuB at an offset of (+10, -5) in the
                // Other color, then menuF twice at the same spot in the black and white colors.
                spriteBatch.DrawString(menuB, "resume", new Vector2(startVector.X + 10, startVector.Y - 5), startOther);
                spriteBatch.DrawString(menuF, "resume", startVector, startBlack);
                spriteBatch.DrawString(menuF, "resume", startVector, startWhite);

                spriteBatch.DrawString(menuB, "quit", new Vector2(exitVector.X + 10, exitVector.Y - 5), exitOther);
                spriteBatch.DrawString(menuF, "quit", exitVector, exitBlack);
                spriteBatch.DrawString(menuF, "quit", exitVector, exitWhite);
            }
        }

    }
}
