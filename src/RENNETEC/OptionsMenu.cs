/*
 * Shows the options screen, which fades in a title background and then lists seed, skill, how to
 * play and back. Each Update polls the keyboard and gamepad. A flag for each control is re-armed
 * only once that control is released, so holding an input acts once. Left and right change
 * GameHelper.Seed or Skill on the first two rows, and up and down move index. A or Space on how to
 * play or back, and B on any row, switch the game mode. UpdateMenuItems moves each item's colours
 * towards focused or unfocused, and Draw shows the text only once the background is fully opaque.
 */
namespace Globoid
{
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Audio;
    using Microsoft.Xna.Framework.Content;
    using Microsoft.Xna.Framework.GamerServices;
    using Microsoft.Xna.Framework.Graphics;
    using Microsoft.Xna.Framework.Input;
    using Microsoft.Xna.Framework.Storage;

    public class OptionsMenu : MenuBase
    {
        private object stateobj = "Select storage device:";
        private Texture2D background;
        /// <summary>
        /// While true, moving down can take index up to 4, which UpdateMenuItems treats as no item
        /// focused.
        /// </summary>
        private bool isTrial = true;
        /// <summary>
        /// Alpha starts at 0 and rises by 5 per Update. 5 divides 255, so after 51 updates it lands
        /// exactly on 255, the value Draw waits for. A step that did not divide 255 would wrap the
        /// byte past 255 and never match.
        /// </summary>
        private Color backgroundColor = new Color(Color.White, 0);        
        /// <summary>
        /// 0 is seed, 1 is skill, 2 is how to play and 3 is back.
        /// </summary>
        private int index;
        /// <summary>
        /// Each of these flags is set while its control is released and cleared when the control
        /// acts, so one press gives one action.
        /// </summary>
        private bool needsSelect;
        private bool needsYUpChange;
        private bool needsYDownChange;
        private bool needsXLeftChange;
        private bool needsXRightChange;

        /// <summary>
        /// Each item has a position plus three colours: a light gray layer, an offset white layer
        /// in the back font, and a black layer drawn on top. The seed item starts focused with
        /// visible black and white layers. The other items start the opposite way round, with only
        /// their gray layer visible.
        /// </summary>
        private Vector2 startVector = new Vector2(467.0f, 303.0f);
        private Color startBlack = new Color(Color.Black, 240);
        private Color startWhite = new Color(Color.LightGray, 0);
        private Color startOther = new Color(Color.White, 60);

        private Vector2 hsVector = new Vector2(507.0f, 363.0f);
        private Color hsBlack = new Color(Color.Black, 0);
        private Color hsWhite = new Color(Color.LightGray, 200);
        private Color hsOther = new Color(Color.White, 0);

        private Vector2 helpVector = new Vector2(547.0f, 423.0f);
        private Color helpBlack = new Color(Color.Black, 0);
        private Color helpWhite = new Color(Color.LightGray, 200);
        private Color helpOther = new Color(Color.White, 0);

        private Vector2 exitVector = new Vector2(587.0f, 483.0f);
        private Color exitBlack = new Color(Color.Black, 0);
        private Color exitWhite = new Color(Color.LightGray, 200);
        private Color exitOther = new Color(Color.White, 0);

        public override void Initialize()
        {
            // No Initialization required at this time.
        }

        public override void LoadContent(ContentManager content)
        {
            base.LoadContent(content);

            background = content.Load<Texture2D>("Title");  
        }

        public override void Update(GameTime gameTime)
        {
            // Once this fade finishes, the background stays at full alpha.
            if (backgroundColor.A < 255)
            {
                backgroundColor.A += 5;
            }

            // A, B and Space must all be released together before select can fire again.
            if (GamePad.GetState(GameHelper.PlayerIndex).Buttons.A == ButtonState.Released &&
                GamePad.GetState(GameHelper.PlayerIndex).Buttons.B == ButtonState.Released &&
                Keyboard.GetState().IsKeyUp(Keys.Space))
            {
                needsSelect = true;
            }

            // The stick's X must read exactly 0, not just be small, before left or right can fire
            // again.
            if (Keyboard.GetState().IsKeyUp(Keys.Left) &&
                GamePad.GetState(GameHelper.PlayerIndex).ThumbSticks.Left.X == 0)
            {
                needsXLeftChange = true;
            }

            if (Keyboard.GetState().IsKeyUp(Keys.Right) &&
                GamePad.GetState(GameHelper.PlayerIndex).ThumbSticks.Left.X == 0)
            {
                needsXRightChange = true;
            }

            if (Keyboard.GetState().IsKeyUp(Keys.Up) &&
                GamePad.GetState(GameHelper.PlayerIndex).ThumbSticks.Left.Y == 0)
            {
                needsYUpChange = true;
            }

            if (Keyboard.GetState().IsKeyUp(Keys.Down) &&
                GamePad.GetState(GameHelper.PlayerIndex).ThumbSticks.Left.Y == 0)
            {
                needsYDownChange = true;
            }

            // This runs before the input below, so a change to index shows in the colours from the
            // next Update.
            UpdateMenuItems(gameTime);

            // B returns to the main menu from any row, but only after select has been re-armed.
            if (needsSelect && GamePad.GetState(GameHelper.PlayerIndex).Buttons.B == ButtonState.Pressed)  
            {
                // Play Select Sound
                GameHelper.soundBank.PlayCue("Select");

                // Return To Main Menu
                GameHelper.Game.GotoMode(Mode.MainMenu, 1, 1);
            }

            if (GamePad.GetState(GameHelper.PlayerIndex).Buttons.A == ButtonState.Pressed ||
                Keyboard.GetState().IsKeyDown(Keys.Space))
            {
                if (needsSelect)
                {
                    needsSelect = false;

                    // The seed and skill rows ignore select because they change with left and
                    // right instead.
                    if (index == 0 || index == 1)
                    {
                        // Do Nothing
                    }
                    else if (index == 2)
                    {
                        // Play Select Sound
                        GameHelper.soundBank.PlayCue("Select");

                        // Goto How To Play
                        GameHelper.Game.GotoMode(Mode.Help, 1, 1);
                    }
                    else if (index == 3)
                    {
                        // Play Select Sound
                        GameHelper.soundBank.PlayCue("Select");

                        // Return To Main Menu
                        GameHelper.Game.GotoMode(Mode.MainMenu, 1, 1);
                    }
                }
            }

            // Decrease Option
            if (Keyboard.GetState().IsKeyDown(Keys.Left) ||
                GamePad.GetState(GameHelper.PlayerIndex).ThumbSticks.Left.X < 0)
            {
                // The lower bound keeps Seed at least 1. For example, Seed 1 goes to 0 and is set
                // back to 1. No sound cue plays for value changes.
                if (needsXLeftChange)
                {
                    needsXLeftChange = false;

                    if (index == 0)
                    {
                        GameHelper.Seed--;

                        if (GameHelper.Seed < 1)
                        {
                            GameHelper.Seed = 1;
                        }
                        
                    }
                    else if (index == 1)
                    {
                        GameHelper.Skill--;

                        if (GameHelper.Skill < 1)
                        {
                            GameHelper.Skill = 1;
                        }
                    }
                }
            }

            // Increase Option
            if (Keyboard.GetState().IsKeyDown(Keys.Right) ||
                GamePad.GetState(GameHelper.PlayerIndex).ThumbSticks.Left.X > 0)
            {
                // The upper bound keeps Seed at most 10 and Skill at most 3. For example, Skill 3
                // goes to 4 and is set back to 3.
                if (needsXRightChange)
                {
                    needsXRightChange = false;

                    if (index == 0)
                    {
                        GameHelper.Seed++;

                        if (GameHelper.Seed > 10)
                        {
                            GameHelper.Seed = 10;
                        }
                    }
                    else if (index == 1)
                    {
                        GameHelper.Skill++;

                        if (GameHelper.Skill > 3)
                        {
                            GameHelper.Skill = 3;
                        }
                    }
                }
            }

            // Move Menu Down
            if (Keyboard.GetState().IsKeyDown(Keys.Down) ||
                GamePad.GetState(GameHelper.PlayerIndex).ThumbSticks.Left.Y < -0.2)
            {
                // Moving up or down needs the stick's Y beyond 0.2, but re-arming needs it back at
                // exactly 0. Left and right react to any nonzero X.
                if (needsYDownChange)
                {
                    needsYDownChange = false;

                    // Play Menu Change Sound
                    GameHelper.soundBank.PlayCue("Menu");

                    // Both vertical flags are cleared, so the opposite direction also waits for a
                    // release before it can move the index.
                    needsYUpChange = false;
                    needsYDownChange = false;

                    // With isTrial true the bottom limit is 4, so index 3 moves to 4. With isTrial
                    // false, index stops at 3.
                    int maxCount = isTrial ? 4 : 3;

                    if (index < maxCount)
                    {
                        index++;
                    }
                }
            }

            // Move Menu Up
            if (Keyboard.GetState().IsKeyDown(Keys.Up) ||
                GamePad.GetState(GameHelper.PlayerIndex).ThumbSticks.Left.Y > 0.2)
            {
                if (needsYUpChange)
                {
                    needsYUpChange = false;

                    // Play Menu Change Sound
                    GameHelper.soundBank.PlayCue("Menu");

                    needsYUpChange = false;
                    needsYDownChange = false;

                    // Index cannot go below 0, though the cue still plays at the top row.
                    if (index > 0)
                    {
                        index--;
                    }
                }
            }
        }

        /// <summary>
        /// Called every Update. One item is brought in and the rest are brought out, and at index 4
        /// all four are brought out. Colours are passed by ref so the helpers change these fields
        /// in place.
        /// </summary>
        private void UpdateMenuItems(GameTime gameTime)
        {
            if (index == 0)
            {
                BringIn(ref startBlack, ref startWhite, ref startOther);
                BringOut(ref hsBlack, ref hsWhite, ref hsOther);
                BringOut(ref helpBlack, ref helpWhite, ref helpOther);
                BringOut(ref exitBlack, ref exitWhite, ref exitOther);
            }
            else if (index == 1)
            {
                BringOut(ref startBlack, ref startWhite, ref startOther);
                BringIn(ref hsBlack, ref hsWhite, ref hsOther);
                BringOut(ref helpBlack, ref helpWhite, ref helpOther);
                BringOut(ref exitBlack, ref exitWhite, ref exitOther);
            }
            else if (index == 2)
            {
                BringOut(ref startBlack, ref startWhite, ref startOther);
                BringOut(ref hsBlack, ref hsWhite, ref hsOther);
                BringIn(ref helpBlack, ref helpWhite, ref helpOther);
                BringOut(ref exitBlack, ref exitWhite, ref exitOther);
            }
            else if (index == 3)
            {
                BringOut(ref startBlack, ref startWhite, ref startOther);
                BringOut(ref hsBlack, ref hsWhite, ref hsOther);
                BringOut(ref helpBlack, ref helpWhite, ref helpOther);
                BringIn(ref exitBlack, ref exitWhite, ref exitOther);
            }
            else if (index == 4)
            {
                BringOut(ref startBlack, ref startWhite, ref startOther);
                BringOut(ref hsBlack, ref hsWhite, ref hsOther);
                BringOut(ref helpBlack, ref helpWhite, ref helpOther);
                BringOut(ref exitBlack, ref exitWhite, ref exitOther);
            }
        }

        /// <summary>
        /// The background is always drawn with its fading alpha, while the menu text waits for full
        /// opacity.
        /// </summary>
        public override void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(background, Vector2.Zero, backgroundColor);

            if (backgroundColor.A == 255)
            {
                // If Skill is outside 1 to 3, skillstr stays empty and only "skill: " is drawn.
                string skillstr = string.Empty;
                
                switch (GameHelper.Skill)
                {
                    case 1: skillstr = "easy";
                        break;
                    case 2: skillstr = "normal";
                        break;
                    case 3: skillstr = "hard";
                        break;
                }

                // Each item is drawn three times: gray, then white in menuB shifted 10 right and 5
                // up, then black on top. Focus changes only the alphas of these layers.
                spriteBatch.DrawString(menuF, "seed: " + GameHelper.Seed, startVector, startWhite);
                spriteBatch.DrawString(menuB, "seed: " + GameHelper.Seed, new Vector2(startVector.X + 10, startVector.Y - 5), startOther);
                spriteBatch.DrawString(menuF, "seed: " + GameHelper.Seed, startVector, startBlack);

                spriteBatch.DrawString(menuF, "skill: " + skillstr, hsVector, hsWhite);
                spriteBatch.DrawString(menuB, "skill: " + skillstr, new Vector2(hsVector.X + 10, hsVector.Y - 5), hsOther);
                spriteBatch.DrawString(menuF, "skill: " + skillstr, hsVector, hsBlack);

                spriteBatch.DrawString(menuF, "how to play", helpVector, helpWhite);
                spriteBatch.DrawString(menuB, "how to play", new Vector2(helpVector.X + 10, helpVector.Y - 5), helpOther);
                spriteBatch.DrawString(menuF, "how to play", helpVector, helpBlack);

                spriteBatch.DrawString(menuF, "back", exitVector, exitWhite);
                spriteBatch.DrawString(menuB, "back", new Vector2(exitVector.X + 10, exitVector.Y - 5), exitOther);
                spriteBatch.DrawString(menuF, "back", exitVector, exitBlack);

                // The hint appears only on the seed and skill rows, the rows that left and right
                // change.
                if (index == 0 || index == 1)
                {
                    spriteBatch.DrawString(menuS, "move stick left and right to change", new Vector2(340.0f, 580.0f), new Color(Color.White, 80));
                }
            }
        }
    }
}
