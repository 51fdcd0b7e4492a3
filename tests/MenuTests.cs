/*
 * Drives the menus through GamePlay scripts on a virtual gamepad: the stick moves between items, A
 * picks and B goes back, and the asserts read private fields of MainGame and its current mode. The
 * main menu does not move until a player has pressed A, so most scripts begin with PickPlayer.
 */
using System;
using System.Collections;
using System.IO;
using Globoid;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;
using Xunit;

public class MenuTests
{
    /// <summary>
    /// A full push down held for three frames, then three frames released; Up is the same push
    /// upwards.
    /// </summary>
    static IEnumerable Down()
    {
        return GamePlay.Push(GamePlay.StickY, 32767);
    }

    static IEnumerable Up()
    {
        return GamePlay.Push(GamePlay.StickY, -32767);
    }

    /// <summary>
    /// Waits for the main menu, then an A claims it for a player, which clears
    /// GameHelper.NeedsPlayer.
    /// </summary>
    static IEnumerable PickPlayer(MainGame game)
    {
        yield return GamePlay.Until(() => GamePlay.Mode(game) is MainMenu);
        yield return GamePlay.Press(GamePlay.A);
        Assert.False(GameHelper.NeedsPlayer);
    }

    static int Index(MainGame game)
    {
        return GamePlay.Field<int>(GamePlay.Mode(game), "index");
    }

    [Fact]
    public void TheMainMenuWaitsForAPlayerThenMovesOverItsItemsToTheTrialsUnlockWithTheTitleMusic()
    {
        GamePlay.Play(game => MainMenu(game));
    }

    static IEnumerable MainMenu(MainGame game)
    {
        yield return GamePlay.Until(() => GamePlay.Mode(game) is MainMenu);
        yield return Down();
        Assert.True(GameHelper.NeedsPlayer);
        // Before any player has pressed A, a Down leaves the cursor on item 0.
        Assert.Equal(0, Index(game));
        yield return PickPlayer(game);
        for (int i = 0; i < 5; i++)
            yield return Down();
        // Five Downs from item 0 end on item 4, the last, which the cursor does not pass.
        Assert.Equal(4, Index(game));
        yield return Up();
        Assert.Equal(3, Index(game));
        Cue music = GamePlay.Field<Cue>(game, "music");
        Assert.Equal("Title", music.Name);
        Assert.True(music.IsPlaying);
    }

    [Fact]
    public void OptionsSetTheSeedAndSkillWithinBoundsOpenHowToPlayAndGoBack()
    {
        GamePlay.Play(game => Options(game));
    }

    static IEnumerable Options(MainGame game)
    {
        yield return PickPlayer(game);
        yield return Down();
        yield return Down();
        yield return GamePlay.Press(GamePlay.A);
        Assert.IsType<OptionsMenu>(GamePlay.Mode(game));
        foreach (short x in new short[] { -32767, 32767, 32767 })
            yield return GamePlay.Push(GamePlay.StickX, x);
        yield return Down();
        foreach (short x in new short[] { 32767, 32767, -32767, -32767, -32767 })
            yield return GamePlay.Push(GamePlay.StickX, x);
        // Item 2 opened the options. From the seed 1 that Play sets, a left push keeps it at 1 and
        // two rights give 3; from skill 2, two rights and three lefts end on 1.
        Assert.Equal(3, GameHelper.Seed);
        Assert.Equal(1, GameHelper.Skill);

        // Options item 3 opens How to play; A returns to the options and B to the main menu.
        yield return Down();
        yield return GamePlay.Press(GamePlay.A);
        Assert.IsType<HowToPlay>(GamePlay.Mode(game));
        yield return GamePlay.Press(GamePlay.A);
        Assert.IsType<OptionsMenu>(GamePlay.Mode(game));
        yield return GamePlay.Press(GamePlay.B);
        Assert.IsType<MainMenu>(GamePlay.Mode(game));
        yield return GamePlay.Press(GamePlay.A);
        // The next A opens a mode whose Seed and difficulty fields hold the chosen 3 and 1.
        Assert.Equal(3, GamePlay.Field<int>(GamePlay.Mode(game), "Seed"));
        Assert.Equal(1, GamePlay.Field<int>(GamePlay.Mode(game), "difficulty"));
    }

    [Fact]
    public void HighScoreOpensFromTheMainMenuAndGoesBack()
    {
        GamePlay.Play(game => HighScores(game));
    }

    static IEnumerable HighScores(MainGame game)
    {
        yield return PickPlayer(game);
        // Item 1 of the main menu opens the high scores.
        yield return Down();
        yield return GamePlay.Press(GamePlay.A);
        Assert.IsType<HighScoreMenu>(GamePlay.Mode(game));
        yield return GamePlay.Press(GamePlay.B);
        Assert.IsType<MainMenu>(GamePlay.Mode(game));
    }

    [Fact]
    public void OutOfTrialALostWaveSavesTheHighScoresThatTheNextStartLoads()
    {
        // With a new, empty data folder, a wave lost out of trial mode saves a guest score; the
        // next start loads it, and a start in trial mode loads none.
        Environment.SetEnvironmentVariable("XDG_DATA_HOME", Directory.CreateTempSubdirectory().FullName);
        Guide.IsTrialMode = false;
        try
        {
            GamePlay.Play(game => LoseAWave(game));
            GamePlay.Play(game => Loaded(game, 1));
        }
        finally
        {
            Guide.IsTrialMode = true;
        }
        GamePlay.Play(game => Loaded(game, 0));
    }

    static IEnumerable LoseAWave(MainGame game)
    {
        yield return GamePlay.Until(() => GamePlay.Mode(game) is MainMenu);
        // Jumps straight into a wave at level 1; with no input the ship is hit, which ends the
        // wave.
        game.GotoMode(Mode.Wave, 1, 1);
        Wave wave = (Wave)GamePlay.Mode(game);
        yield return GamePlay.Until(() => GamePlay.Mode(game) != wave);
    }

    static IEnumerable Loaded(MainGame game, int guests)
    {
        yield return GamePlay.Until(() => GamePlay.Mode(game) is MainMenu);
        // Play gives each game an empty Highscore, so these entries come only from what the start
        // loaded.
        Assert.Equal(guests, Array.FindAll(GameHelper.HighScore.scores, s => s.Name == "guest").Length);
    }

    [Fact]
    public void UnlockIsRefusedAndTheGameStaysInTrial()
    {
        GamePlay.Play(game => Unlock(game));
    }

    static IEnumerable Unlock(MainGame game)
    {
        yield return PickPlayer(game);
        for (int i = 0; i < 4; i++)
            yield return Down();
        // Item 4 is the unlock: pressing it leaves the main menu with the cursor back on 0 and the
        // game still in trial mode.
        yield return GamePlay.Press(GamePlay.A);
        Assert.IsType<MainMenu>(GamePlay.Mode(game));
        Assert.Equal(0, Index(game));
        Assert.True(Guide.IsTrialMode);
    }

    [Fact]
    public void ExitStopsTheMusicAndEndsTheGame()
    {
        MainGame played = null;
        GamePlay.Play(game => Exit(played = game));
        Assert.Null(GamePlay.Field<Cue>(played, "music"));
    }

    static IEnumerable Exit(MainGame game)
    {
        yield return PickPlayer(game);
        for (int i = 0; i < 3; i++)
            yield return Down();
        // Item 3 exits; the script then never ends, so only the game's own exit stops Play.
        yield return GamePlay.Press(GamePlay.A);
        while (true)
            yield return null;
    }
}
