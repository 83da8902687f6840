/*
 * Shows a one-click notice framing the bounty event panel when a vacation ends in wanted phase big
 * 0, small 2. The endVacation listener exists only between Show and Hide. Clicking closes the
 * notice and, for a PM_10000 pilot, reports the bounty tutorial as finished.
 */
using UnityEngine;

public class Tutorial_Bountyevent : TutorialBasePanel
{
    public GameObject content;
    public GameObject frame;

    public override void Init(Tutorial tutorial)
    {
        base.Init(tutorial);

        content.gameObject.SetActive(false);
    }

    public override void Show()
    {
        base.Show();
        Singleton<EventCenter>.Instance().AddEventListener(EventName.endVacation, SetActive);
    }


    public override void Hide()
    {
        base.Hide();
        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.endVacation, SetActive);
    }

    void SetActive()
    {
        // Other phases ignore the event and wait for the next vacation end.
        if (Singleton<WantedManager>.Instance().wantedProcess.wantedPhases.currentBigPhase != 0 || Singleton<WantedManager>.Instance().wantedProcess.wantedPhases.currentSmallPhase != 2)
        {
            return;
        }

        InventoryPanel inventoryPanel = Singleton<UIManager>.Instance().GetPanel<InventoryPanel>(FilePath.inventoryPanel);
        SetScreenObjectTargetPos(inventoryPanel.bountyEventPanel.content.transform.position, frame);
        // The tutorial is marked over as soon as the notice appears, before any click.
        tutorial.SetOver();
        content.gameObject.SetActive(true);
        inventoryPanel.bountyEventPanel.Show();
        ReselectCurrentActive();
    }

    protected override void OnClick(string btnName)
    {
        Close();

        if(Singleton<ShipDatasManager>.Instance().currentPilotData.pilotMono is PM_10000)
        {
            (Singleton<ShipDatasManager>.Instance().currentPilotData.pilotMono as PM_10000).BountyTutorialOver();
        }
    }
}
