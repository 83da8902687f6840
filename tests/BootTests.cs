using Xunit;

// The start: Launcher boots the managers and shows StudioPanel, LoadPanel, then the title screen.
public class BootTests
{
    [Fact]
    public void TitleScreenComesUp() => Isolated.Run(() =>
    {
        using var s = new Session();
        string screen = s.Do("wait 6", "screen");

        LauncherPanel launcher = Singleton<UIManager>.Instance().GetPanel<LauncherPanel>(FilePath.launcherPanel);
        Assert.True(launcher != null && launcher.show && launcher.gameObject.activeInHierarchy, screen);
        Assert.Contains("New Game (button)\n    NewGameText \"New Game\"", screen);
        Assert.Contains("Exit (button)\n    ExitText \"Exit\"", screen);
        Assert.DoesNotContain("Continue (button)", screen);
        Assert.DoesNotContain("Error:", s.Log);
    });
}
