using System.IO;
using UnityEngine;
using Xunit;

public class StartTests : World
{
    [Fact]
    public void StartUpWritesTheSaveFilesAndReadsTheCosts()
    {
        Assert.True(File.Exists(Path.Combine(dir, "player.dat")));
        Assert.Equal(new[] { "ANONYMOUS - 0", "ANONYMOUS - 0", "ANONYMOUS - 0", "ANONYMOUS - 0", "ANONYMOUS - 0" }, Game.LoadHighscores());
        Assert.Contains("Upgrade Costs:\n0 = 5,5,0,0,0,", Printed);
    }
}
