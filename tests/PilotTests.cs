using System.Collections.Generic;
using Lean.Localization;
using Xunit;

// Pilot skills (PM_*): the pilot's monologue, shown in MonologuePanel on its triggers while pilotMonoOn is set.
public class PilotTests
{
    // Lao (10004) greets when the run starts and speaks up over the shop when one opens (the shop hides every other
    // panel); switched off in the settings, he stays quiet in the next shop.
    [Fact]
    public void MonologueSpeaksOnItsTriggerOnlyWhileSwitchedOn() => Isolated.Run(() =>
    {
        using var s = new Session();
        // A stored pilot roll, so Lao is the pilot chosen with the ship.
        Play.StartRun(s, new Pilot(10004, new List<int>(), 0));
        Assert.IsType<PM_10004>(Singleton<ShipDatasManager>.Instance().currentPilotData.pilotMono);
        // The greeting is drawn from the Init lines, so any of them passes.
        Assert.Contains(Monologue(s), Lines("Init_1", "Init_2"));
        // After seven seconds the greeting is off screen.
        s.Do("wait 7");
        Assert.Null(Monologue(s));

        // Option 0 of event 990 opens a shop.
        Play.Event(s, 990, 0);
        Assert.Contains("[ShopPanel]", s.Do("screen ShopPanel(Clone)"));
        Assert.Contains(Monologue(s), Lines("EnterShop_1", "EnterShop_2", "EnterShop_3"));

        // The shop is closed and the monologue left to fade before the setting is switched in the
        // ESC panel.
        s.Do("click ShopPanel(Clone)/CloseButton", "wait 7", "click ESC", "click GameButton", "click PilotMonoToggle", "click ESCPanel(Clone)/Continue");
        Assert.False(Define.systemValue.pilotMonoOn);
        Play.Event(s, 990, 0);
        Assert.Contains("[ShopPanel]", s.Do("screen ShopPanel(Clone)"));
        Assert.Null(Monologue(s));
    });

    // The line the monologue panel shows, or null when it is not on screen.
    private static string Monologue(Session s)
    {
        string screen = s.Do("screen MonologuePanel(Clone)");
        int start = screen.IndexOf("Monologue \"");
        // 11 is the length of `Monologue "`; the text runs to the next quote.
        return start < 0 ? null : screen.Substring(start + 11).Split('"')[0];
    }

    private static string[] Lines(params string[] names)
    {
        return System.Array.ConvertAll(names, name => LeanLocalization.GetTranslationText("PilotMono/10004/" + name));
    }
}
