/*
 * Plays waves with Steer, which tracks the wave's rows of globes through its private fields and
 * holds the stick to keep the ship in each row's clear column, or to move it onto a sought globe.
 * The tests cover level progress, collisions, bombs, stop globes and pausing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Globoid;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

public class WaveTests
{
    static Wave Wave(MainGame game)
    {
        return GamePlay.Mode(game) as Wave;
    }

    static int Level(MainGame game)
    {
        return GamePlay.Field<int>(Wave(game), "level");
    }

    /// <summary>
    /// Steer's record of a row: its estimated Y, the column left clear, and the globe in each of
    /// the four columns.
    /// </summary>
    class Row
    {
        public float Y;
        public int Clear;
        public ScreenSprite[] Globes = new ScreenSprite[4];
    }

    // Plays along the path that the wave keeps clear, as its rows are made: the column left clear
    // at a row is free in that row and the next. Where it seeks a kind of globe, it goes aside onto
    // one when no ball in that row or the next stands in the way there and back. Until the condition holds.
    static Wave wave;
    /// <summary>
    /// Static, so a later Steer in the same script keeps the tracked rows; they are dropped when
    /// the mode changes.
    /// </summary>
    static List<Row> rows = new List<Row>();

    static IEnumerable Steer(MainGame game, Func<bool> until, Type seek = null)
    {
        int held = 0, from = 0, frames = 0;
        while (!until())
        {
            if (Wave(game) != wave)
            {
                wave = Wave(game);
                rows.Clear();
            }
            if (wave == null || GamePlay.Field<bool>(wave, "isPlayerDead"))
            {
                yield return null;
                continue;
            }
            // Rows are not read back from the sprites: every tracked row moves down by the current
            // MoveAmount each frame.
            foreach (Row row in rows)
                row.Y += GameHelper.MoveAmount;
            List<ScreenSprite> sprites = GamePlay.Field<List<ScreenSprite>>(wave, "screenSprites");
            // One row is tracked per level. A new row starts above the screen with the globes
            // still higher than -150, each put in the column of its centre: an x of 600 gives 600
            // / 256 - 1 = 1.
            while (rows.Count < Level(game))
            {
                Row row = new Row { Y = -200 + GameHelper.MoveAmount, Clear = GamePlay.Field<int>(wave, "clearColumn") };
                foreach (ScreenSprite globe in sprites.Where(g => (g is Ball || g is Bomb || g is Stop) && g.ScreenLocation.Y < -150))
                    row.Globes[(int)(globe.ScreenLocation.X + globe.Width / 2) / 256 - 1] = globe;
                rows.Add(row);
            }
            int column = GamePlay.Field<int>(wave, "column");
            // k is the oldest row not yet below y 621; the ship heads for that row's clear column,
            // or stays where it is when there is no such row.
            int k = rows.FindIndex(r => r.Y < 621);
            int target = k < 0 ? column : rows[k].Clear;
            // A sought globe in row k is taken only if no Ball lies between the ship and the
            // globe, nor between the globe and the next row's clear column.
            if (seek != null && k >= 0 && k + 1 < rows.Count)
            {
                int b = Array.FindIndex(rows[k].Globes, g => seek.IsInstanceOfType(g));
                if (b >= 0 && Free(rows[k], column, b) && Free(rows[k + 1], b, rows[k + 1].Clear))
                    target = b;
            }
            // The stick is held over until the ship has moved a column, then let go for a few frames.
            if (held != 0)
            {
                if (column != from || ++frames > 10)
                {
                    GamePlay.Axis(GamePlay.StickX, 0);
                    held = 0;
                    frames = 0;
                }
            }
            else if (++frames > 2 && target != column)
            {
                held = Math.Sign(target - column);
                from = column;
                frames = 0;
                GamePlay.Axis(GamePlay.StickX, (short)(held * 32767));
            }
            yield return null;
        }
        GamePlay.Axis(GamePlay.StickX, 0);
    }

    // No ball in the row from one column to the other.
    static bool Free(Row row, int from, int to)
    {
        // Both ends count: from 3 to 1 checks columns 1, 2 and 3; only Balls block.
        return Enumerable.Range(Math.Min(from, to), Math.Abs(from - to) + 1).All(c => !(row.Globes[c] is Ball));
    }

    static IEnumerable StartAWave(MainGame game)
    {
        yield return GamePlay.Until(() => GamePlay.Mode(game) is MainMenu);
        game.GotoMode(Mode.Wave, 1, 1);
        yield return GamePlay.Until(() => GamePlay.Field<Color>(Wave(game), "white").A == 255);
        yield return null;
    }

    [Fact]
    public void StartPlaysAWaveThatTheTrialEndsAtLevel120()
    {
        GamePlay.Play(game => PlayAWave(game), 20000);
    }

    static IEnumerable PlayAWave(MainGame game)
    {
        GameHelper.Seed = 3;
        GameHelper.Skill = 3;
        // The first A picks the player and the second starts a wave with the seed 3 set above.
        yield return GamePlay.Until(() => GamePlay.Mode(game) is MainMenu && GamePlay.Field<Color>(GamePlay.Mode(game), "backgroundColor").A == 255);
        yield return GamePlay.Press(GamePlay.A);
        yield return GamePlay.Press(GamePlay.A);
        Wave wave = Wave(game);
        Assert.Equal(3, GamePlay.Field<int>(wave, "Seed"));
        yield return GamePlay.Until(() => GamePlay.Field<Color>(wave, "white").A == 255);
        yield return Steer(game, () => Level(game) == 60);
        // By level 60 the scroll speed is above its minimum and the colour is no longer (82, 191,
        // 255).
        Assert.True(GameHelper.MoveAmount > GameHelper.MinMoveAmount);
        Assert.NotEqual(new Color(82, 191, 255), GamePlay.Field<Color>(wave, "currentColor"));
        yield return Steer(game, () => GamePlay.Field<bool>(wave, "isPlayerDead"));
        // The ship dies at level 120, and a guest score for level 120 tops the table.
        Assert.Equal(120, Level(game));
        Assert.Equal("guest", GameHelper.HighScore.scores[0].Name);
        Assert.Equal(120, GameHelper.HighScore.scores[0].Level);
        yield return GamePlay.Until(() => Wave(game) != wave);
    }

    [Fact]
    public void HittingAGlobeEndsTheRunAsGuestAndStartsANewWaveUnsavedInTrial()
    {
        Environment.SetEnvironmentVariable("XDG_DATA_HOME", Directory.CreateTempSubdirectory().FullName);
        GamePlay.Play(game => HitAGlobe(game));
    }

    static IEnumerable HitAGlobe(MainGame game)
    {
        yield return StartAWave(game);
        Wave wave = Wave(game);
        int[] columns = new int[5];
        int[] buttons = { GamePlay.B, GamePlay.X, GamePlay.Y, GamePlay.A };
        for (int i = 0; i < 4; i++)
        {
            yield return GamePlay.Press(buttons[i]);
            columns[i] = GamePlay.Field<int>(wave, "column");
        }
        yield return GamePlay.Push(GamePlay.StickX, -32767);
        columns[4] = GamePlay.Field<int>(wave, "column");
        // B, X, Y and A send the ship to columns 3, 0, 1 and 2; a left push from 2 then gives 1.
        Assert.Equal(new[] { 3, 0, 1, 2, 1 }, columns);

        yield return GamePlay.Until(() => GamePlay.Field<bool>(wave, "isPlayerDead"));
        ScoreTuple score = GameHelper.HighScore.scores[0];
        // Left there, the ship is hit; the guest score has the current level and the seed 1 and
        // skill 2 that Play set.
        Assert.Equal(new object[] { "guest", Level(game), 1, "normal" }, new object[] { score.Name, score.Level, score.Seed, score.Skill });
        Assert.Contains(GamePlay.Field<List<ScreenSprite>>(wave, "screenSprites"), s => s is MediumExplosion);
        yield return GamePlay.Until(() => Wave(game) != wave);
        // Nothing is saved in trial mode; on Linux, LocalApplicationData follows XDG_DATA_HOME,
        // which points at the temporary folder.
        Assert.False(File.Exists(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Globoid", "highscores.sav")));
    }

    [Fact]
    public void ABombGlobeAddsABombAndABombBlowsUpEveryGlobe()
    {
        GamePlay.Play(game => Bombs(game), 10000);
    }

    static IEnumerable Bombs(MainGame game)
    {
        yield return StartAWave(game);
        Wave wave = Wave(game);
        // Seeks Bomb globes until six bombs are held, then steers until more than two balls are on
        // screen.
        yield return Steer(game, () => GamePlay.Field<int>(wave, "bombCount") == 6, typeof(Bomb));
        yield return Steer(game, () => GamePlay.Field<List<ScreenSprite>>(wave, "screenSprites").Count(s => s is Ball) > 2);
        GamePlay.Axis(GamePlay.RightTrigger, 32767);
        // The right trigger fires one bomb (6 to 5), which clears every Ball, Bomb and Stop
        // without killing the ship.
        yield return GamePlay.Until(() => GamePlay.Field<int>(wave, "bombCount") == 5);
        GamePlay.Axis(GamePlay.RightTrigger, 0);
        List<ScreenSprite> sprites = GamePlay.Field<List<ScreenSprite>>(wave, "screenSprites");
        Assert.DoesNotContain(sprites, s => s is Ball || s is Bomb || s is Stop);
        Assert.Contains(sprites, s => s is MediumExplosion);
        Assert.False(GamePlay.Field<bool>(wave, "isPlayerDead"));
    }

    [Fact]
    public void AStopGlobeHalvesTheScrollSpeedButNotBelowTheSkillsMinimum()
    {
        GamePlay.Play(game => Stops(game), 20000);
    }

    static IEnumerable Stops(MainGame game)
    {
        GameHelper.Skill = 1;
        yield return StartAWave(game);
        Wave wave = Wave(game);
        float before = 0;
        // before keeps the speed from the last frame on which it did not fall; the assignment is
        // false while the speed is not negative, so steering stops at the first drop.
        yield return Steer(game, () => GameHelper.MoveAmount < before || (before = GameHelper.MoveAmount) < 0, typeof(Stop));
        Assert.Same(wave, Wave(game));
        // Still the same wave, and the new speed is half of before plus .01, but at least 3: 7.99
        // gives 4, and 5 gives 3.
        Assert.Equal(Math.Max((before + .01f) / 2, 3), GameHelper.MoveAmount, 3);
    }

    [Fact]
    public void StartFocusLossOrAGamepadGoingPauseTheWaveThatResumesOrQuits()
    {
        GamePlay.Play(game => Pause(game));
    }

    static IEnumerable Pause(MainGame game)
    {
        yield return StartAWave(game);
        Wave wave = Wave(game);
        Func<bool> paused = () => GamePlay.Field<IGameMode>(wave, "pauseMode") != null;
        yield return GamePlay.Press(GamePlay.Start);
        // Start pauses; 30 frames leave the offset unchanged, and A resumes the same wave.
        Assert.True(paused());
        float offset = GamePlay.Field<float>(wave, "offset");
        for (int i = 0; i < 30; i++)
            yield return null;
        Assert.Equal(offset, GamePlay.Field<float>(wave, "offset"));
        yield return GamePlay.Press(GamePlay.A);
        Assert.False(paused());
        Assert.Same(wave, Wave(game));

        // Losing focus pauses; A is pressed only once focus is back and the game is active.
        GamePlay.Focus(game, false);
        yield return GamePlay.Until(paused);
        GamePlay.Focus(game, true);
        yield return GamePlay.Until(() => game.IsActive);
        yield return GamePlay.Press(GamePlay.A);
        Assert.False(paused());

        // Unplugging the pad also pauses; once it is reconnected, Down then A on the pause menu
        // quits to the main menu.
        GamePlay.Disconnect();
        yield return GamePlay.Until(paused);
        GamePlay.Connect();
        yield return GamePlay.Until(() => GamePad.GetState(PlayerIndex.One).IsConnected);
        yield return GamePlay.Push(GamePlay.StickY, 32767);
        yield return GamePlay.Press(GamePlay.A);
        Assert.IsType<MainMenu>(GamePlay.Mode(game));
    }
}
