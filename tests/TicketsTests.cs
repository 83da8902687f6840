using System.Linq;
using UnityEngine;
using Xunit;

// Bounty-event tickets (InventoryPanel's BountyEventPanel): a ticket opens its event at any time of the run; an option
// that finishes the bounty closes the ticket for good.
public class TicketsTests
{
    // 220 "Treasure Broker" (the ticket TA_Process_TreasureChoice gives): a click opens the event; Choose offers the
    // relics and finishes the bounty (OC_SetBountyFinished); once a relic is taken the event ends, the ticket greys out,
    // a second click opens nothing, and the saved run keeps it finished. (The relic drawn may bring a ticket of its own.)
    [Fact]
    public void TicketOpensItsEventAndClosesWhenFinished() => Isolated.Run(() =>
    {
        using var s = new Session();
        Play.StartRun(s, Play.PlainPilot);
        WantedProcess process = Singleton<WantedManager>.Instance().wantedProcess;
        process.AddBountyEvent(220);
        BountyEventProcess ticket = process.bountyEvents.Single();
        // The ticket button is built a frame after AddBountyEvent, so the panel is read only after
        // a wait.
        Assert.Contains("VacationBountyEventButton(Clone) [VacationBountyEventButtonPanel]", s.Do("wait 1", "screen BountyEventPanel"));

        Assert.Contains("HeadText \"Treasure Broker\"", s.Do("click VacationBountyEventButton/Button[0]", "wait 1", "screen EncounterEventPanel"));
        // While a ticket's event is open, currentBountyEvents holds that ticket's id (220 here).
        Assert.Equal(220, process.currentBountyEvents);
        Assert.False(ticket.finished);

        // Option0 is Choose; the relic click takes the relic, and that ends the event.
        s.Do("click Option0", "wait 1", "click ItemTreasureCell/Image", "wait 1");
        Assert.NotEmpty(Singleton<ItemManager>.Instance().treasures);
        Assert.True(ticket.finished);
        // A currentEvent of 0 means no event is open.
        Assert.Equal(0, Singleton<WantedManager>.Instance().eventProcess.currentEvent);
        Assert.Equal(RareColor.grayWithAlpha, Object.FindObjectsOfType<VacationBountyEventButtonPanel>().Single(t => t.eventProcess == ticket).image.color);
        // The run is reread from save slot 0, so this checks what is stored, not the live object.
        Assert.True(Singleton<JsonManager>.Instance().LoadData<WantedProcess>(0, "wantedProcess").bountyEvents[0].finished);

        // A finished ticket's button stays on the panel but must open nothing.
        Assert.DoesNotContain("[EncounterEventPanel]", s.Do("click VacationBountyEventButton/Button[0]", "wait 1", "screen"));
        Assert.Equal(0, Singleton<WantedManager>.Instance().eventProcess.currentEvent);
        Assert.DoesNotContain("Error:", s.Log);
    });

    // 250 "Deja Vu": Later leaves without finishing, so the ticket opens its event again.
    [Fact]
    public void TicketKeptForLaterStaysOpen() => Isolated.Run(() =>
    {
        using var s = new Session();
        Play.StartRun(s, Play.PlainPilot);
        WantedProcess process = Singleton<WantedManager>.Instance().wantedProcess;
        process.AddBountyEvent(250);
        // Option3 is Later.
        s.Do("wait 1", "click VacationBountyEventButton/Button", "wait 1", "click Option3", "wait 1");
        Assert.False(process.bountyEvents.Single().finished);
        Assert.DoesNotContain("[EncounterEventPanel]", s.Do("screen"));

        Assert.Contains("HeadText \"Deja Vu\"", s.Do("click VacationBountyEventButton/Button", "wait 1", "screen EncounterEventPanel"));
    });

    // Six tickets fill a page: a seventh turns to page 2 and marks the new ticket; BountyEventLeft goes back to the six.
    [Fact]
    public void TicketsBeyondSixAreOnTheNextPage() => Isolated.Run(() =>
    {
        using var s = new Session();
        Play.StartRun(s, Play.PlainPilot);
        WantedProcess process = Singleton<WantedManager>.Instance().wantedProcess;
        // Duplicate ids (100, 220) are kept as separate tickets, so seven ids give seven tickets
        // and the seventh is alone on page 2.
        foreach (int id in new[] { 100, 220, 240, 250, 300, 100, 220 })
        {
            process.AddBountyEvent(id);
        }
        string screen = s.Do("wait 1", "screen BountyEventPanel");
        Assert.Contains("BountyEventPageText \"2/2\"", screen);
        Assert.Single(Visible());
        Assert.Same(process.bountyEvents[6], Visible().Single().eventProcess);
        // Only the ticket just added carries the highlight frame.
        Assert.True(Visible().Single().highlightFrame.gameObject.activeSelf);

        Assert.Contains("BountyEventPageText \"1/2\"", s.Do("click BountyEventLeft", "screen BountyEventPanel"));
        Assert.Equal(process.bountyEvents.Take(6), Visible().Select(t => t.eventProcess));
    });

    /// <summary>
    /// FindObjectsOfType skips inactive objects, so only the current page's buttons come back,
    /// sorted into display order.
    /// </summary>
    private static VacationBountyEventButtonPanel[] Visible() => Object.FindObjectsOfType<VacationBountyEventButtonPanel>().OrderBy(t => t.transform.GetSiblingIndex()).ToArray();
}
