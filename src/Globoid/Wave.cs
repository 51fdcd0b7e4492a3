/*
 * Runs one play session. Rows of balls, bombs, stops and optional path markers appear above the
 * screen in four columns as a scroll offset grows, and the player hops between the columns.
 * Touching a ball, or reaching level 120 in trial mode, ends the run. Each frame, Update cycles
 * the background tint, times the rumble, handles pausing and input, spawns rows, updates sprites
 * and checks collisions; it then moves queued explosions into the sprite list and prunes inactive
 * sprites. The difficulty passed to the constructor sets GameHelper's shared speed bounds and the
 * spawn odds. A Random seeded from the constructor's seed makes every spawn choice. LoadContent
 * must run before Update or Draw, since both use the loaded textures and the content manager.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Storage;

namespace Globoid
{
    public class Wave : IGameMode
    {
        /// <summary>
        /// Tint for the background and foreground. It starts equal to nextColor[0], so
        /// nextColorIndex starts at 1, the first colour it moves toward.
        /// </summary>
        private Color currentColor = new Color(82, 191, 255);
        private int nextColorIndex = 1;
        private Color[] nextColor;
        /// <summary>
        /// Milliseconds of the last colour step. UpdateColors adds 5000 on reaching a target, which
        /// puts it ahead of the clock, so the next step waits about five seconds.
        /// </summary>
        private double lastColorChange = 0;        
        protected Texture2D background;
        protected Texture2D bars;
        protected Texture2D overlay;
        protected Texture2D player;
        private SpriteFont levelFont;
        private SpriteFont bombFont;
        private SpriteFont menuB;
        protected ContentManager content;
        protected int numberOfEnemies = 0;
        /// <summary>
        /// Player's target column, 0 to 3. The switch near the end of Update turns it into a screen
        /// X.
        /// </summary>
        private int column = 0;
        /// <summary>
        /// Column kept free in each new row. It moves at most one column per row and the row clears
        /// both the old and the new cell, so the free cells of consecutive rows always share a
        /// column.
        /// </summary>
        private int clearColumn = 0;
        /// <summary>
        /// Scroll distance since the last row. DrawRow adds MoveAmount each frame, spawns a row
        /// once it reaches 196, and then sets it back to 0, dropping any excess.
        /// </summary>
        private float offset;
        /// <summary>
        /// Rows spawned so far. It serves as the score, the trial cutoff and the threshold for the
        /// spawn rules.
        /// </summary>
        private int level = 0;
        /// <summary>
        /// Edge-trigger flags. Each is set only while its input is released and cleared when its
        /// action fires, so holding a key, stick or button acts once.
        /// </summary>
        private bool needQuickMove = false;
        private bool needBomb = false;
        private bool needLeftMove = false;
        private bool needRightMove = false;
        private bool isPlayerDead = false;     
        /// <summary>
        /// playerVector is the target top-left for the current column. playerRealVector is where
        /// the player is drawn and slides toward it; an X of 0 marks it as not yet placed.
        /// </summary>
        private Vector2 playerVector = new Vector2(-100, 510);
        private Vector2 playerRealVector = new Vector2(0, 510);
        /// <summary>
        /// needsVibrate asks for a rumble. Update starts it once the controller accepts it and
        /// stops it 750 ms after vibrateStart.
        /// </summary>
        private bool needsVibrate;
        private bool isVibrating;
        private double vibrateStart = 0;
        private bool isTrial = true;
        /// <summary>
        /// White with alpha 0. Update adds 5 per frame, so the bars and counters fade in over 51
        /// frames, and input, pausing and spawning wait until alpha reaches 255.
        /// </summary>
        private Color white = new Color(Color.White, 0);
        private int difficulty = 0;
        private System.Random pseudoRandom;
        /// <summary>
        /// Non-null while the pause menu is open. Update and Draw then hand the frame to it and
        /// skip the game.
        /// </summary>
        private IGameMode pauseMode = null;
        protected List<ScreenSprite> screenSprites = new List<ScreenSprite>();
        /// <summary>
        /// Explosions made during an update wait here and join screenSprites after the collision
        /// pass. They are created inside loops over screenSprites, and adding to a List during its
        /// foreach throws.
        /// </summary>
        protected List<ScreenSprite> explosions = new List<ScreenSprite>();
        private int bombCount = 5;
        /// <summary>
        /// Inverse ball chance per free cell: Next(p) == 0 succeeds one time in p. So 5 gives 20%
        /// and 1 puts a ball in every allowed cell.
        /// </summary>
        private int probabilityOfABall = 5;
        
        /// <summary>
        /// These defaults equal the difficulty 2 settings and stay in force for any difficulty
        /// other than 1 to 3. The Odds fields are one-in-N chances, and StartingOffset is the Y
        /// where new sprites appear.
        /// </summary>
        private int StartFullRows = 600;
        private int StartFillExtraCells = 180;
        private int RowsToNextDifficultyIncrease = 20;
        private int OddsOfBallBuster = 8;
        private int OddsOfFrictionBall = 40;
        private int StartingOffset = -200;
        


        private int Seed = 1;
        /// <summary>
        /// Stores the seed and difficulty and sets the five-colour tint cycle. For difficulties 1
        /// to 3 it also writes GameHelper.MinMoveAmount and MaxMoveAmount, which Initialize, Reset
        /// and Update read; any other value leaves them as they were.
        /// </summary>
        public Wave(int seed, int difficulty)
        {
            nextColor = new Color[5];
            nextColor[0] = new Color(82, 191, 255);
            nextColor[1] = new Color(180, 82, 255);
            nextColor[2] = new Color(255, 82, 145);
            nextColor[3] = new Color(255, 160, 66);
            nextColor[4] = new Color(82, 255, 135);
            
            Seed = seed;
            this.difficulty = difficulty;

            switch (difficulty)
            {
                case 1:
                    GameHelper.MinMoveAmount = 3;
                    GameHelper.MaxMoveAmount = 10;

                    StartFullRows = 1500;
                    StartFillExtraCells = 500;
                    RowsToNextDifficultyIncrease = 50;
                    OddsOfBallBuster = 5;
                    OddsOfFrictionBall = 20;
                    break;
                case 2:
                    GameHelper.MinMoveAmount = 5;
                    GameHelper.MaxMoveAmount = 13;
                    StartFullRows = 600;
                    StartFillExtraCells = 180;
                    RowsToNextDifficultyIncrease = 20;
                    OddsOfBallBuster = 8;
                    OddsOfFrictionBall = 40;
                    break;
                case 3:
                    GameHelper.MinMoveAmount = 7;
                    GameHelper.MaxMoveAmount = 15;
                    StartFullRows = 300;
                    StartFillExtraCells = 150;
                    RowsToNextDifficultyIncrease = 10;
                    OddsOfBallBuster = 8;
                    OddsOfFrictionBall = 50;
                    break;
            }

            // Seeded after the switch; DrawRow is its only user, so the seed alone fixes the
            // sequence of numbers it draws.
            pseudoRandom = new System.Random(Seed);
        }
        public virtual void LoadContent(ContentManager content)
        {
            // Kept for the Add and Create methods, which load each new sprite's content through
            // it, and for the pause menu.
            this.content = content;
            this.background = content.Load<Texture2D>("GameBackground");
            this.bars = content.Load<Texture2D>("bars");
            this.overlay = content.Load<Texture2D>("GameForeground");
            this.player = content.Load<Texture2D>("Player");
            this.levelFont = content.Load<SpriteFont>("LevelFont");
            this.bombFont = content.Load<SpriteFont>("BombFont");
            this.menuB = content.Load<SpriteFont>("MenuBackgroundFont");
        }

        public virtual void UnloadContent()
        {

        }


        /// <summary>
        /// Starts each run at the minimum speed with 1-in-5 ball odds. The trial flag read here
        /// decides the level 120 cutoff, the trial banner and whether scores are saved.
        /// </summary>
        public virtual void Initialize()
        {
            this.isTrial = Guide.IsTrialMode;
            GameHelper.MoveAmount = GameHelper.MinMoveAmount;
            probabilityOfABall = 5;
            GameHelper.Game.PlayMusic(MusicType.Wave, false);

        }

        /// <summary>
        /// Called when the player touches a Stop. It halves the speed but not below MinMoveAmount,
        /// and doubles probabilityOfABall up to 5. For example, speed 12 with minimum 5 becomes 6;
        /// odds 1 become 2, and odds 3 become 5 rather than 6.
        /// </summary>
        private void Reset()
        {
            GameHelper.MoveAmount /= 2;
            if (GameHelper.MoveAmount < GameHelper.MinMoveAmount)
            {
                GameHelper.MoveAmount = GameHelper.MinMoveAmount;
            }
            probabilityOfABall *= 2;
            if (probabilityOfABall > 5)
            {
                probabilityOfABall = 5;
            }
        }
        /// <summary>
        /// Runs every frame while the player is alive. Each new row is placed at StartingOffset,
        /// one sprite per column, except that cleared cells get nothing when path display is off.
        /// </summary>
        private void DrawRow()
        {
            bool makeFullRow = false;
            offset += GameHelper.MoveAmount;
            // Rolled on every frame but only used on a frame that spawns a row, so each such row
            // has a 1 in 40 chance of being full once level passes StartFullRows.
            if (level > this.StartFullRows && pseudoRandom.Next(40) == 0)
            {
                makeFullRow = true;
            }
            if (offset >= 196)
            {


                level++;
                // Every RowsToNextDifficultyIncrease rows the odds tighten by one, down to 2. On
                // normal, rows 20, 40 and 60 take 5 to 4, 3 and 2.
                if (level % this.RowsToNextDifficultyIncrease == 0)
                {
                    if (probabilityOfABall > 2)
                    {
                        probabilityOfABall--;
                    }
                }
                // Past StartFillExtraCells this overrides the step-down, so every non-cleared cell
                // gets an obstacle.
                if (level > StartFillExtraCells)
                {
                    probabilityOfABall = 1;
                }

                bool[] shouldDrawBall = new bool[] { true, true, true, true };
                offset = 0;

               

                shouldDrawBall[clearColumn] = false;


                // Result 0 moves the gap left and 2 moves it right, clearing the new cell as well;
                // 1, or a move past column 0 or 3, leaves it where it is.
                switch (pseudoRandom.Next(3))
                {
                    case 0:
                        if (clearColumn>0)
                        {
                            clearColumn--;
                            shouldDrawBall[clearColumn] = false;
                        }
                        
                        break;

                    case 2:
                        if (clearColumn < 3)
                        {
                            clearColumn++;
                            shouldDrawBall[clearColumn] = false;
                        }
                        
                        break;
                }

                // && binds tighter than ||, so a full row fills even the cleared cells. Otherwise
                // a non-cleared cell needs to win the ball roll. The obstacle is a bomb one time
                // in OddsOfBallBuster, else a stop one time in OddsOfFrictionBall, else a ball. A
                // non-cleared cell that loses the roll stays empty, and a cleared one gets a path
                // marker. The next three columns repeat this rule.
                if (makeFullRow || shouldDrawBall[0] && pseudoRandom.Next(probabilityOfABall) == 0)
                {
                    
                    if (pseudoRandom.Next(OddsOfBallBuster) == 0)
                    {
                        AddBomb(new Vector2(GameHelper.FirstColumn, StartingOffset));
                    }
                    else if (pseudoRandom.Next(OddsOfFrictionBall) == 0)
                    {
                        AddStop(new Vector2(GameHelper.FirstColumn, StartingOffset));
                    }
                    else
                    {
                        AddBall(new Vector2(GameHelper.FirstColumn, StartingOffset));
                    }
                }
                else if (!shouldDrawBall[0])
                {
                    AddPath(new Vector2(GameHelper.FirstColumn, StartingOffset));
                }

                if (makeFullRow || shouldDrawBall[1] && pseudoRandom.Next(probabilityOfABall) == 0)
                {
                    if (pseudoRandom.Next(OddsOfBallBuster) == 0)
                    {
                        AddBomb(new Vector2(GameHelper.SecondColumn, StartingOffset));
                    }
                    else if (pseudoRandom.Next(OddsOfFrictionBall) == 0)
                    {
                        AddStop(new Vector2(GameHelper.SecondColumn, StartingOffset));
                    }
                    else
                    {
                        AddBall(new Vector2(GameHelper.SecondColumn, StartingOffset));
                    }
                }
                else if (!shouldDrawBall[1])
                {
                    AddPath(new Vector2(GameHelper.SecondColumn, StartingOffset));
                }

                if (makeFullRow || shouldDrawBall[2] && pseudoRandom.Next(probabilityOfABall) == 0)
                {
                    if (pseudoRandom.Next(OddsOfBallBuster) == 0)
                    {
                        AddBomb(new Vector2(GameHelper.ThirdColumn, StartingOffset));
                    }
                    else if (pseudoRandom.Next(OddsOfFrictionBall) == 0)
                    {
                        AddStop(new Vector2(GameHelper.ThirdColumn, StartingOffset));
                    }
                    else
                    {
                        AddBall(new Vector2(GameHelper.ThirdColumn, StartingOffset));
                    }
                }
                else if (!shouldDrawBall[2])
                {
                    AddPath(new Vector2(GameHelper.ThirdColumn, StartingOffset));
                }


                if (makeFullRow || shouldDrawBall[3] && pseudoRandom.Next(probabilityOfABall) == 0)
                {
                    if (pseudoRandom.Next(OddsOfBallBuster) == 0)
                    {
                        AddBomb(new Vector2(GameHelper.FourthColumn, StartingOffset));
                    }
                    else if (pseudoRandom.Next(OddsOfFrictionBall) == 0)
                    {
                        AddStop(new Vector2(GameHelper.FourthColumn, StartingOffset));
                    }
                    else
                    {
                        AddBall(new Vector2(GameHelper.FourthColumn, StartingOffset));
                    }
                }
                else if (!shouldDrawBall[3])
                {
                    AddPath(new Vector2(GameHelper.FourthColumn, StartingOffset));
                }
            }
        }

        /// <summary>
        /// Steps each channel of currentColor by one toward the target. Going from (82,191,255) to
        /// (180,82,255) takes 109 steps, set by the largest gap, 191 minus 82 in green.
        /// </summary>
        private void UpdateColors()
        {

            // The match is checked before stepping, so the target advances, wrapping after index
            // 4, on the call after the last step, and that call also starts stepping toward the
            // new colour.
            if (currentColor == nextColor[nextColorIndex])
            {
                lastColorChange += 5000;
                nextColorIndex++;
                if (nextColorIndex >= nextColor.Length)
                    nextColorIndex = 0;
            }

            if (currentColor.R != nextColor[nextColorIndex].R)
            {
                if (currentColor.R > nextColor[nextColorIndex].R)
                {
                    currentColor.R -= 1;
                }
                else
                {
                    currentColor.R += 1;
                }
            }

            if (currentColor.B != nextColor[nextColorIndex].B)
            {
                if (currentColor.B > nextColor[nextColorIndex].B)
                {
                    currentColor.B -= 1;
                }
                else
                {
                    currentColor.B += 1;
                }
            }

            if (currentColor.G != nextColor[nextColorIndex].G)
            {
                if (currentColor.G > nextColor[nextColorIndex].G)
                {
                    currentColor.G -= 1;
                }
                else
                {
                    currentColor.G += 1;
                }
            }
        }
        public virtual void Update(GameTime gameTime)
        {
            // Colour steps come at least 10 ms apart and stop while the player is dead, freezing
            // the tint.
            if (gameTime.TotalGameTime.TotalMilliseconds - lastColorChange > 10 && !isPlayerDead)
            {
                lastColorChange = gameTime.TotalGameTime.TotalMilliseconds;
                UpdateColors();
            }

            if (gameTime.TotalGameTime.TotalMilliseconds - vibrateStart > 750 && isVibrating)
            {
                GamePad.SetVibration(GameHelper.PlayerIndex, 0, 0);
                isVibrating = false;
            }

            if (needsVibrate && !isVibrating)
            {
                // SetVibration returns false when the controller does not take the setting, so the
                // request stays pending and is retried next frame.
                if (GamePad.SetVibration(GameHelper.PlayerIndex, .5f, .5f))
                {
                    isVibrating = true;
                    vibrateStart = gameTime.TotalGameTime.TotalMilliseconds;
                    needsVibrate = false;
                }
            }

            // When the menu has closed itself, drop it and clear the move flags, so buttons still
            // held from the menu act only after being released.
            if(pauseMode!=null && !((PauseMenu)pauseMode).IsActive)
            {
                pauseMode = null;
                
                    needLeftMove = false;
                needRightMove = false;
                needQuickMove = false;
            }
            // If we are using another Game Mode, just update it instead
            if (pauseMode != null)
            {

                // Update the Mode
                pauseMode.Update(gameTime);


                return;
            }

            // A trial run ends at level 120 the same way a ball hit does, but records the score
            // without seed or skill. Setting isPlayerDead makes this fire once.
            if (isTrial && level == 120 && !isPlayerDead)
            {
                GameHelper.soundBank.PlayCue("Pop");
                GameHelper.soundBank.PlayCue("BigPop");
                if(GameHelper.gamer!=null)
                    GameHelper.HighScore.Add(new ScoreTuple() { Level = this.level, Name = GameHelper.gamer.Gamertag });
                else
                    GameHelper.HighScore.Add(new ScoreTuple() { Level = this.level, Name = "guest" });
                isPlayerDead = true;
                needsVibrate = true;
                GameHelper.Game.PlayMusic(MusicType.Stop,false);
                CreateMediumExplosion(playerRealVector.X + player.Width / 2, playerRealVector.Y + player.Height / 2, new Color(213, 0, 255));
            }

            // Used after input handling to play the move sound only when the column changed.
            int old = this.column;

            if (white.A < 255)
            {
                white.A += 5;
            }
            else
            {
                // Pauses on Start, when the Guide is showing, when the game loses focus or when
                // the controller disconnects. Returning here skips this frame's sprite updates,
                // collisions and cleanup.
                if (GamePad.GetState(GameHelper.PlayerIndex).Buttons.Start == ButtonState.Pressed || Guide.IsVisible || !GameHelper.Game.IsActive || !GamePad.GetState(GameHelper.PlayerIndex).IsConnected)
                {
                    pauseMode = new PauseMenu();
                    pauseMode.Initialize();
                    pauseMode.LoadContent(content);
                    return;
                   
                    
                }

                // Speed rises 0.01 per frame; on normal, going from 5 to 13 takes 800 frames.
                if (GameHelper.MoveAmount < GameHelper.MaxMoveAmount)
                {
                    GameHelper.MoveAmount += .01f;

                }

                // Spawning stops after death so the screen can empty and trigger the restart at
                // the end of Update.
                if (!isPlayerDead)
                {
                    DrawRow();
                }

                // Quick moves re-arm only when all four face buttons are up.
                if (GamePad.GetState(GameHelper.PlayerIndex).Buttons.A == ButtonState.Released && GamePad.GetState(GameHelper.PlayerIndex).Buttons.B == ButtonState.Released &&
                    GamePad.GetState(GameHelper.PlayerIndex).Buttons.X == ButtonState.Released && GamePad.GetState(GameHelper.PlayerIndex).Buttons.Y == ButtonState.Released)
                {
                    needQuickMove = true;
                }

                // Left and right re-arm only when the key is up and the stick sits at exactly 0.
                if (Keyboard.GetState().IsKeyUp(Keys.Left) && GamePad.GetState(GameHelper.PlayerIndex).ThumbSticks.Left.X == 0)
                {
                    needLeftMove = true;
                }

                if (Keyboard.GetState().IsKeyUp(Keys.Right) && GamePad.GetState(GameHelper.PlayerIndex).ThumbSticks.Left.X == 0)
                {
                    needRightMove = true;
                }

                if (Keyboard.GetState().IsKeyUp(Keys.Up) && GamePad.GetState(GameHelper.PlayerIndex).Triggers.Right == 0)
                {
                    needBomb = true;
                }
                if (Keyboard.GetState().IsKeyDown(Keys.Left) || GamePad.GetState(GameHelper.PlayerIndex).ThumbSticks.Left.X < 0)
                {
                    // A press at the edge column leaves the flag armed.
                    if (this.column > 0 && needLeftMove)
                    {
                        this.column--;
                        needLeftMove = false;
                    }
                }
                if (Keyboard.GetState().IsKeyDown(Keys.Right) || GamePad.GetState(GameHelper.PlayerIndex).ThumbSticks.Left.X > 0)
                {
                    if (this.column < 3 && needRightMove)
                    {
                        this.column++;
                        needRightMove = false;
                    }
                }


                if (Keyboard.GetState().IsKeyDown(Keys.Up) || GamePad.GetState(GameHelper.PlayerIndex).Triggers.Right > 0)
                {
                    // A bomb flags every non-path sprite with X above 0 as collided and makes an
                    // explosion sized and coloured by type. At most three BigPop cues play,
                    // however many sprites are hit.
                    if (bombCount > 0 && needBomb && !isPlayerDead)
                    {
                        needBomb = false;
                        bombCount--;
                        int count = 0;
                        foreach (ScreenSprite sprite in screenSprites)
                        {
                            if (!(sprite is MazePath))
                            {
                                if (sprite.ScreenLocation.X > 0)
                                {
                                    sprite.HadCollision = true;
                                    if (count < 3)
                                    {

                                        count++;
                                        GameHelper.soundBank.PlayCue("BigPop");
                                    }
                                    if (sprite is Ball)
                                    {
                                        CreateMediumExplosion(sprite.ScreenLocation.X + sprite.Width / 2, sprite.ScreenLocation.Y + sprite.Height / 2, Color.White);
                                    }
                                    else if (sprite is Bomb)
                                    {
                                        CreateSmallExplosion(sprite.ScreenLocation.X + sprite.Width / 2, sprite.ScreenLocation.Y + sprite.Height / 2, new Color(255, 0, 184));
                                    }
                                    else if (sprite is Stop)
                                    {
                                        CreateSmallExplosion(sprite.ScreenLocation.X + sprite.Width / 2, sprite.ScreenLocation.Y + sprite.Height / 2, new Color(113, 54, 163));
                                    }
                                }
                            }
                        }
                    }
                }
                // X, Y, A and B jump to columns 0 to 3. They are checked in that order and each
                // clears needQuickMove, so with several pressed the first one wins.
                if (GamePad.GetState(GameHelper.PlayerIndex).Buttons.X == ButtonState.Pressed && needQuickMove)
                {
                    needQuickMove = false;
                    this.column = 0;

                }

                if (GamePad.GetState(GameHelper.PlayerIndex).Buttons.Y == ButtonState.Pressed && needQuickMove)
                {
                    needQuickMove = false;
                    this.column = 1;
                }
                if (GamePad.GetState(GameHelper.PlayerIndex).Buttons.A == ButtonState.Pressed && needQuickMove)
                {
                    needQuickMove = false;
                    this.column = 2;

                }

                if (GamePad.GetState(GameHelper.PlayerIndex).Buttons.B == ButtonState.Pressed && needQuickMove)
                {
                    needQuickMove = false;
                    this.column = 3;

                }


            }

            if (old != this.column)
            {
                if (!isPlayerDead)
                {
                    GameHelper.soundBank.PlayCue("Move");
                }
            }


            switch (this.column)
            {
                case 0:
                    // Centres the player's target on the column's X.
                    playerVector.X = GameHelper.FirstColumn - player.Width / 2;
                    break;
                case 1:
                    playerVector.X = GameHelper.SecondColumn - player.Width / 2;
                    break;
                case 2:
                    playerVector.X = GameHelper.ThirdColumn - player.Width / 2;
                    break;
                case 3:
                    playerVector.X = GameHelper.FourthColumn - player.Width / 2;
                    break;
            }
            // The first positioned frame snaps to the target instead of sliding from 0.
            if (this.playerRealVector.X == 0)
            {
                this.playerRealVector.X = playerVector.X;
            }
            // Slides 64 pixels per frame toward the target column.
            if (this.playerRealVector.X < playerVector.X)
            {
                this.playerRealVector.X += 64;
            }
            else if (this.playerRealVector.X > playerVector.X)
            {
                this.playerRealVector.X -= 64;
            }
            // Foreach object, update it!
            foreach (ScreenSprite sprite in screenSprites)
            {
                sprite.Update(gameTime);
            }

            // Collisions are checked only while alive, so sprites falling after death cannot score
            // again.
            if (!isPlayerDead)
            {
                // Check if I have collided with anything
                CheckForScreenObjectCollisions();
            }

            // Add any explosions hit!
            foreach (ScreenSprite explosion in explosions)
            {
                // Explosions queued this frame, by bombs or collisions, join the list here, after
                // both loops over screenSprites have finished.
                screenSprites.Add(explosion);
            }
            explosions.Clear();

            // Remove any Inactive Screen Objects
            RemoveInActiveScreenObjects();
            // After death, the restart waits until every sprite and explosion has gone inactive.
            // Scores are saved only outside trial mode, and the game then goes to Mode.Wave.
            if (isPlayerDead && screenSprites.Count == 0)
            {
                if(!isTrial)
                    GameHelper.HighScore.Save(GameHelper.device);
                
                GameHelper.Game.GotoMode(Mode.Wave, 0, 0);
            }
        }

        /// <summary>
        /// Removes any ScreenObjects that are no longer active from the
        /// screenSprites lists
        /// </summary>
        private void RemoveInActiveScreenObjects()
        {
            // Collected first and removed afterward, because removing from screenSprites during
            // its foreach would throw.
            List<ScreenSprite> spritesToRemove = new List<ScreenSprite>();

            // Add pieces that are no Active to our list
            foreach (ScreenSprite sprite in screenSprites)
            {
                if (!sprite.IsActive())
                {
                    spritesToRemove.Add(sprite);
                }
            }

            // Remove pieces from our screenSprites list
            foreach (ScreenSprite sprite in spritesToRemove)
            {
                if (sprite is Ball)
                {
                    // The tiny burst goes through the explosions queue, so it joins screenSprites
                    // on the next update and keeps the list non-empty until it finishes.
                    CreateTinyExplosion(sprite.ScreenLocation.X + sprite.Width / 2, sprite.ScreenLocation.Y + sprite.Height / 2, Color.White);
                }
                screenSprites.Remove(sprite);
            }
            spritesToRemove.Clear();
        }

        /// <summary>
        /// Layers, bottom to top: tinted background, fading bars, trial notice and level number,
        /// sprites, tinted foreground, bomb count, then the player.
        /// </summary>
        public virtual void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            if (pauseMode != null)
            {
                // Draw the Mode
                pauseMode.Draw(gameTime, spriteBatch);
                return;
            }
            spriteBatch.Draw(background, Vector2.Zero, currentColor);
            spriteBatch.Draw(bars, Vector2.Zero, white);

            // The trial warning shows from level 51 until death.
            if (isTrial && level > 50 && !isPlayerDead)
            {
                spriteBatch.DrawString(menuB, "Trial ends at level " + 120, new Vector2(120, 90), new Color(72, 168, 242, 120));
            }
            // The level and bomb counts take their alpha from white, so they fade in with the
            // bars.
            spriteBatch.DrawString(levelFont, this.level.ToString(), new Vector2(90, 425), new Color(72, 168, 242, (int)white.A));

            // What ScreenObjects are in our screen?
            foreach (ScreenSprite sprite in screenSprites)
            {
                sprite.Draw(gameTime, spriteBatch);
            }

            spriteBatch.Draw(overlay, Vector2.Zero, currentColor);
            spriteBatch.DrawString(bombFont, this.bombCount.ToString(), new Vector2(960, 140), new Color(138, 113, 220, (int)white.A));
            if (!isPlayerDead)
            {
                // The player sprite is hidden once dead; only its explosion remains.
                spriteBatch.Draw(player, playerRealVector, Color.White);
            }
        }

        /// <summary>
        /// Each Add method loads the sprite's own content from the shared manager and places it at
        /// the spawn point given by DrawRow.
        /// </summary>
        private void AddStop(Vector2 loc)
        {
            Stop s = new Stop();
            s.LoadContent(this.content);
            s.ScreenLocation = loc;
            screenSprites.Add(s);


        }
        private void AddBomb(Vector2 loc)
        {
            Bomb b = new Bomb();
            b.LoadContent(this.content);
            b.ScreenLocation = loc;
            screenSprites.Add(b);


        }
        private void AddPath(Vector2 loc)
        {
            // Path markers are added only when GameHelper.ShowPath is on; otherwise cleared cells
            // stay empty.
            if (GameHelper.ShowPath)
            {
                MazePath p = new MazePath();
                p.LoadContent(this.content);
                p.ScreenLocation = loc;
                screenSprites.Add(p);
            }

        }
        private void AddBall(Vector2 loc)
        {
            Ball b = new Ball();
            b.LoadContent(this.content);
            b.ScreenLocation = loc;
            screenSprites.Add(b);
        }

        /// <summary>
        /// Each Create method loads the explosion at once but only queues it, because callers run
        /// inside loops over screenSprites.
        /// </summary>
        protected void CreateTinyExplosion(float x, float y, Color c)
        {
            // Create a new explosion
            TinyExplosion explosion = new TinyExplosion(x, y, c);
            explosion.LoadContent(this.content);

            // Add the explosion to our list
            explosions.Add(explosion);
        }
        protected void CreateSmallExplosion(float x, float y, Color c)
        {
            // Create a new explosion
            SmallExplosion explosion = new SmallExplosion(x, y, c);
            explosion.LoadContent(this.content);

            // Add the explosion to our list
            explosions.Add(explosion);
        }
        protected void CreateMediumExplosion(float x, float y, Color c)
        {
            // Medium explosions, used for balls and the player, also ask for a controller rumble.
            needsVibrate = true;
            // Create a new explosion
            MediumExplosion explosion = new MediumExplosion(x, y, c);
            explosion.LoadContent(this.content);

            // Add the explosion to our list
            explosions.Add(explosion);
        }
        /// <summary>
        /// See if I have had collisions with anything
        /// </summary>
        private void CheckForScreenObjectCollisions()
        {
            foreach (ScreenSprite sprite in screenSprites)
            {
                if (!(sprite is MazePath))
                {
                    // The sprite's centre uses Width for both axes, and the player point is its
                    // left edge, half a width down. Player and sprite widths are passed as the two
                    // sizes.
                    if (GameHelper.CirclesIntersect(new Vector2(sprite.ScreenLocation.X + sprite.Width / 2, sprite.ScreenLocation.Y + sprite.Width / 2),
                        new Vector2(playerRealVector.X, playerRealVector.Y + player.Width / 2), player.Width, sprite.Width))
                    {
                        // Every touched obstacle is flagged, whatever its type.
                        sprite.HadCollision = true;
                        if (sprite is Ball)
                        {
                            GameHelper.soundBank.PlayCue("Pop");
                            GameHelper.soundBank.PlayCue("BigPop");
                            // The skill label comes from GameHelper.Skill; any value other than 1
                            // to 3 leaves it empty.
                            string skill = string.Empty;
                            switch (GameHelper.Skill)
                            {
                                case 1:
                                    skill = "easy";
                                    break;
                                case 2:
                                    skill = "normal";
                                    break;
                                case 3:
                                    skill = "hard";
                                    break;
                            }
                            if (GameHelper.gamer != null)
                                GameHelper.HighScore.Add(new ScoreTuple() { Level = this.level, Name = GameHelper.gamer.Gamertag, Seed = GameHelper.Seed, Skill = skill });
                            else
                                GameHelper.HighScore.Add(new ScoreTuple() { Level = this.level, Name = "guest", Seed = GameHelper.Seed, Skill = skill });
                            // Death stops spawning, collision checks and colour cycling on later
                            // frames.
                            isPlayerDead = true;
                            GameHelper.Game.PlayMusic(MusicType.Stop,false);
                            CreateMediumExplosion(playerRealVector.X + player.Width / 2, playerRealVector.Y + player.Height / 2, new Color(213, 0, 255));
                        }
                        else if (sprite is Bomb)
                        {
                            GameHelper.soundBank.PlayCue("GetBomb");
                            GameHelper.soundBank.PlayCue("Pop");
                            // Touching a bomb sprite adds one to the bomb count instead of hurting
                            // the player.
                            bombCount++;
                            CreateSmallExplosion(sprite.ScreenLocation.X + sprite.Width / 2, sprite.ScreenLocation.Y + sprite.Height / 2, new Color(255, 0, 184));
                        }
                        else if (sprite is Stop)
                        {
                            GameHelper.soundBank.PlayCue("Slow");
                            GameHelper.soundBank.PlayCue("Pop");
                            // Touching a stop slows the scroll and thins out balls through Reset.
                            Reset();
                            CreateSmallExplosion(sprite.ScreenLocation.X + sprite.Width / 2, sprite.ScreenLocation.Y + sprite.Height / 2, new Color(113, 54, 163));
                        }
                    }
                }
            }
        }

    }
}
