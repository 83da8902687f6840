using System.IO;
using Xunit;

// The start: Launcher boots the managers and shows StudioPanel, LoadPanel, then the title screen.
public class BootTests
{
    [Fact]
    public void TitleScreenComesUp() => Isolated.Run(() =>
    {
        using var s = new Session();
        // Six seconds covers StudioPanel and LoadPanel before the title screen shows.
        string screen = s.Do("wait 6", "screen");

        LauncherPanel launcher = Singleton<UIManager>.Instance().GetPanel<LauncherPanel>(FilePath.launcherPanel);
        Assert.True(launcher != null && launcher.show && launcher.gameObject.activeInHierarchy, screen);
        Assert.Contains("New Game (button)\n    NewGameText \"New Game\"", screen);
        Assert.Contains("Exit (button)\n    ExitText \"Exit\"", screen);
        // A fresh data path holds no profile, so there is nothing to continue.
        Assert.DoesNotContain("Continue (button)", screen);
        Assert.DoesNotContain("Error:", s.Log);
    });

    // Saves in a data folder not named after the product (no old "Lone Star" folder to move in) are found at the next
    // start.
    [Fact]
    public void SavesStayInAFolderNotNamedAfterTheProduct()
    {
        // A random folder under the temp path, ending in "Saves", so no folder named after the
        // product is involved.
        string dataPath = Path.Combine(Path.GetTempPath(), "game-tests", Path.GetRandomFileName(), "Saves");
        // Two separate starts on the same path: the second must find the profile the first one
        // saved.
        Isolated.Run(MakeProfile, dataPath);
        Isolated.Run(FindProfile, dataPath);
    }

    private static void MakeProfile(string dataPath)
    {
        using var s = new Session(dataPath);
        Play.NewProfile(s);
    }

    private static void FindProfile(string dataPath)
    {
        using var s = new Session(dataPath);
        Assert.Contains("Continue (button)", s.Do("wait 6", "screen"));
    }

    // Music faded out and a new track started at once (as a run's end and a won battle do): the new track plays on.
    [Fact]
    public void MusicStartedAfterAFadeKeepsPlaying() => Isolated.Run(() =>
    {
        using var s = new Session();
        s.Do("wait 6");
        AudioManager audio = Singleton<AudioManager>.Instance();
        // The fade and the new track start back to back, with no wait in between.
        audio.FadeCurrentBackgroundMusic();
        audio.PlayBackgroundMusic(FilePath.music + "Wanted");
        s.Do("wait 5");
        Assert.True(audio.currentSource.isPlaying);
        // Still loud after 5 s, so the fade did not go on to act on the new track.
        Assert.True(audio.currentSource.volume > 0.25f);
    });
}
