/*
 * Tests the high-score table: ranking and trimming by level, and a save then a load, which gives
 * the saved entries back only out of trial mode. Tests run one at a time, as they share
 * process-wide state such as Guide.IsTrialMode and XDG_DATA_HOME.
 */
using System;
using System.IO;
using System.Linq;
using Globoid;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Storage;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class HighscoreTests
{
    static ScoreTuple Score(string name, int level)
    {
        return new ScoreTuple { Name = name, Level = level, Seed = 3, Skill = "hard" };
    }

    [Fact]
    public void KeepsFiveEntriesRankedByLevel()
    {
        Highscore highscore = new Highscore();
        highscore.Add(Score("a", 10));
        highscore.Add(Score("b", 30));
        highscore.Add(Score("c", 20));
        highscore.Add(Score("d", 5));
        highscore.Add(Score("e", 40));
        // Six adds into five places: "f", at level 1, is the lowest and is dropped.
        highscore.Add(Score("f", 1));

        Assert.Equal(new[] { "e", "b", "c", "a", "d" }, highscore.scores.Select(s => s.Name));
    }

    [Fact]
    public void SaveAndLoadRoundTripOutOfTrialOnly()
    {
        // Points the data folder at a new, empty temporary directory for the save.
        Environment.SetEnvironmentVariable("XDG_DATA_HOME", Directory.CreateTempSubdirectory().FullName);
        StorageDevice device = Guide.EndShowStorageDeviceSelector(Guide.BeginShowStorageDeviceSelector(r => { }, null));
        Highscore highscore = new Highscore();
        highscore.Add(Score("ace", 77));
        highscore.Save(device);

        // Still in trial mode: the load does not give back "ace", and the top name is "Unknown".
        Assert.Equal("Unknown", Highscore.Load(device).scores[0].Name);
        Guide.IsTrialMode = false;
        try
        {
            Highscore loaded = Highscore.Load(device);
            Assert.Equal(highscore.scores.Select(s => s.Name + s.Level + s.Seed + s.Skill), loaded.scores.Select(s => s.Name + s.Level + s.Seed + s.Skill));
        }
        finally
        {
            Guide.IsTrialMode = true;
        }
    }
}
