/*
 * Checks that a first launch saves defaults (FIRST_RUN False, 0 coins) and that a changed music
 * setting survives a relaunch.
 */
using Xunit;

public class SavedProgressTests : GameTest
{
    [Fact]
    public void FirstRunWritesDefaultsAndALaterStartReadsThemBack()
    {
        Launch();
        Assert.Contains("Boolean _|_ FIRST_RUN _|_ False", Saved);
        Assert.Equal(0, SavedPlayer().playerCoins);

        GlobalVariable.musicStatus = false;
        GameDataManger.SetMusicStatus();
        Relaunch();
        Assert.False(GlobalVariable.musicStatus);
    }
}
