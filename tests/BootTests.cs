using System.IO;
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

    // Launcher reads the system values a former start saved: the language chosen then is the language now.
    [Fact]
    public void SecondStartKeepsTheSavedLanguage()
    {
        string dataPath = Path.Combine(Path.GetTempPath(), "game-tests", Path.GetRandomFileName(), GameHost.ProductFolder);
        Isolated.Run(ChooseChinese, dataPath);
        Isolated.Run(StartAgain, dataPath);
    }

    private static void ChooseChinese(string dataPath)
    {
        using var s = new Session(dataPath);
        s.Do("wait 6");
        Define.systemValue.languageIndex = 0;
        Singleton<SaveManager>.Instance().SaveSystemData();
    }

    private static void StartAgain(string dataPath)
    {
        using var s = new Session(dataPath);
        string screen = s.Do("wait 6", "screen");
        Assert.Equal(0, Define.systemValue.languageIndex);
        Assert.Contains("NewGameText \"新游戏\"", screen);
    }
}
