using System.IO;
using Xunit;

public class SavedProgressTests : GameTest
{
    [Fact]
    public void FirstRunWritesDefaultsAndALaterStartReadsThePlayerBack()
    {
        Launch();
        Assert.Contains("Boolean _|_ FIRST_RUN _|_ False", Saved);
        Assert.Equal(0, SavedPlayer().playerCoins);
        Assert.Equal("0", Text("Canvas/MenuUI/Coins"));

        GlobalVariable.player.playerCoins = 1234;
        GlobalVariable.player.gameMeter = 250;
        GameDataManger.SetPlayerInfo();
        GlobalVariable.musicStatus = false;
        GameDataManger.SetMusicStatus();

        // A new start of the program: a fresh table, read back from the file on disk.
        string file = Saved;
        new SavedProgressTests();
        File.WriteAllText(SaveFile, file);
        Launch();
        Assert.Equal("1.23K", Text("Canvas/MenuUI/Coins"));
        Assert.Equal("250 m", Text("Canvas/MenuUI/BestMeter"));
        Assert.False(GlobalVariable.musicStatus);
    }
}
