using System.IO;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.Controls;
using UnityEngine.UI;
using Xunit;

// Settings (LauncherPanel "Setting" -> ESCPanel): options go to Save/Data/system.json on Continue, rebound keys to
// PlayerPrefs["rebinds"], the window's resolution and mode are kept by the player; the next start reads them back.
public class SettingsTests
{
    /// <summary>
    /// Changed options, the language and the window settings must be read back by a later start.
    /// </summary>
    [Fact]
    public void ChangedSettingsAndLanguageSurviveARestart() => Play.Starts(ChangeSettings, SeeSettings);

    private static void ChangeSettings(string dataPath)
    {
        using var s = new Session(dataPath);
        s.Do("wait 6", "click Setting");
        // The dropdown and slider are set directly on their components. Text option 0 switches the
        // title to Chinese, as the assert below checks.
        Control<TMP_Dropdown>("System/TextDropdown").value = 0;
        Control<Slider>("System/MusicSlider").value = 20;
        // The resolution is chosen by its label. After the restart it is read back as dropdown
        // index 8.
        s.Do("type AspectDropdown 1280x720", "wait 1", "click WindowToggle", "click GameButton", "click YellToggle");

        Assert.Contains("NewGameText \"新游戏\"", s.Do("screen LauncherPanel(Clone)"));
        // Leaving through Continue writes system.json, which the assert right after checks.
        s.Do("click ESCPanel(Clone)/Continue");
        Assert.True(File.Exists(Path.Combine(dataPath, "Save", "Data", "system.json")), s.Log);
    }

    private static void SeeSettings(string dataPath)
    {
        using var s = new Session(dataPath);
        string screen = s.Do("wait 6", "click Setting", "screen ESCPanel(Clone)", "click GameButton", "screen YellToggle");

        Assert.Contains("AspectDropdown (dropdown 8)", screen);
        Assert.Contains("FullScreenWindowToggle (toggle off)", screen);
        Assert.Contains("WindowToggle (toggle on)", screen);
        Assert.Contains("TextDropdown (dropdown 0)", screen);
        Assert.Contains("ContinueText \"继续\"", screen);
        Assert.Contains("MusicSlider (slider 20)", screen);
        Assert.Contains("YellToggle (toggle off)", screen);
        Assert.DoesNotContain("Error:", s.Log);
    }

    // Cancel rebound from Esc to K in the key tab: after a restart K fires Cancel and Esc no longer does.
    [Fact]
    public void ReboundKeyIsUsedAfterARestart() => Play.Starts(RebindCancelToK, PressEscThenK);

    private static void RebindCancelToK(string dataPath)
    {
        using var s = new Session(dataPath);
        s.Do("wait 6", "click Setting", "click KeyRebindButton", "click Keyboard/Cancel/Bind");
        // After Bind is clicked, the rebind waits for a raw key press.
        Press("k");

        Assert.Contains("BindText \"K\"", s.Do("screen Keyboard/Cancel/Bind"));
    }

    private static void PressEscThenK(string dataPath)
    {
        using var s = new Session(dataPath);
        s.Do("wait 6");
        UIControllerManager controllers = Singleton<UIControllerManager>.Instance();

        Press("escape");
        // Esc no longer fires any action once Cancel has been moved to K.
        Assert.Null(controllers.lastAction);
        Press("k");
        Assert.Equal("Cancel", controllers.lastAction?.name);
    }

    // ResetKey, once confirmed, drops the saved overrides: Esc is Cancel again, now and at the next start.
    [Fact]
    public void ResetKeyBringsBackTheDefaultKeys() => Play.Starts(SaveCancelOnK, ResetKeys);

    private static void SaveCancelOnK(string dataPath)
    {
        using var s = new Session(dataPath);
        s.Do("wait 6");
        // This writes an override straight into PlayerPrefs in the form the rebinds are stored, so
        // the next start loads Cancel on K.
        PlayerPrefs.SetString("rebinds", "{\"bindings\":[{\"action\":\"Cancel\",\"index\":0,\"path\":\"<Keyboard>/k\"}]}");
    }

    private static void ResetKeys(string dataPath)
    {
        using var s = new Session(dataPath);
        s.Do("wait 6", "click Setting", "click KeyRebindButton");
        Assert.Contains("BindText \"K\"", s.Do("screen Keyboard/Cancel/Bind"));

        string box = s.Do("click ResetKey", "screen CheckConfirmPanel(Clone)");
        Assert.Contains("ConfirmText \"Confirm\"", box);
        Assert.Contains("CancelText \"Cancel\"", box);
        s.Do("click Confirm");
        Assert.Contains("BindText \"Esc\"", s.Do("screen Keyboard/Cancel/Bind"));
        // Reset removes the stored override as well as the binding that is in use.
        Assert.DoesNotContain("<Keyboard>/k", PlayerPrefs.GetString("rebinds"));
        Press("escape");
        Assert.Equal("Cancel", Singleton<UIControllerManager>.Instance().lastAction?.name);
    }

    // In a run the banner's ESC opens the same panel with Exit, which leaves the run (kept on disk) for the title.
    [Fact]
    public void ExitInARunGoesBackToTheTitle() => Isolated.Run(() =>
    {
        using var s = new Session();
        Play.StartRun(s, 0, FilePath.tutorial_Wanted);
        Assert.Contains("ExitText \"Back to Title\"", s.Do("click ESC", "screen ESCPanel(Clone)"));

        string screen = s.Do("click ESCPanel(Clone)/Exit", "wait 3", "screen");
        Assert.Null(Singleton<WantedManager>.Instance().wantedProcess);
        // The screen dump indents children by two spaces. Continue is there because the run was
        // kept on disk.
        Assert.Contains("LauncherPanel(Clone) [LauncherPanel]\n  Continue (button)\n    ContinueText \"Continue\"", screen);
        Assert.DoesNotContain("[BannerPanel]", screen);
        Assert.DoesNotContain("Error:", s.Log);
    });

    /// <summary>
    /// The path is looked up under the ESC panel. If it is missing, Find returns null and
    /// GetComponent then throws.
    /// </summary>
    private static T Control<T>(string path) where T : Component =>
        Singleton<UIManager>.Instance().GetPanel<ESCPanel>(FilePath.escPanel).transform.Find(path).GetComponent<T>();

    // A raw key press and release between frames, as the keyboard sends it.
    private static void Press(string key)
    {
        // The press and the release each get their own frame, so the game sees a full keystroke.
        ButtonControl control = (ButtonControl)Keyboard.current[key];
        control.SetPressed(true);
        Engine.Step();
        control.SetPressed(false);
        Engine.Step();
    }
}
