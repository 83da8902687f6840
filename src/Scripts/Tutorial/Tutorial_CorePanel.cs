/*
 * Frames the inventory core panel when a vacation ends in wanted phase big 0, small 1, and closes
 * on any click. Init closes it at once if the tutorial_Battle_03 tutorial is already over.
 */
using UnityEngine;

public class Tutorial_CorePanel : TutorialBasePanel
{
    public GameObject content;
    public GameObject frame;

    public override void Init(Tutorial tutorial)
    {
        base.Init(tutorial);

        if (Singleton<TutorialManager>.Instance().IsTutorialOver(FilePath.tutorial_Battle_03))
        {
            // The next line still hides content after this Close.
            Close();
        }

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
        if (Singleton<WantedManager>.Instance().wantedProcess.wantedPhases.currentBigPhase != 0 || Singleton<WantedManager>.Instance().wantedProcess.wantedPhases.currentSmallPhase != 1)
        {
            return;
        }

        InventoryPanel inventoryPanel = Singleton<UIManager>.Instance().GetPanel<InventoryPanel>(FilePath.inventoryPanel);
        SetScreenObjectTargetPos(inventoryPanel.corePanel.transform.position, frame);
        // The tutorial is marked over as the frame appears, before the player clicks.
        tutorial.SetOver();
        content.gameObject.SetActive(true);
        inventoryPanel.corePanel.Show();
        ReselectCurrentActive();
    }

    protected override void OnClick(string btnName)
    {
        Close();
    }
}
