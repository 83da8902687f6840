/*
 * Pilot 10002 speaks one of two lines on start and one of three when idle. It adds a pickup line
 * when an added treasure or unit matches one of the listed IDs, and stays silent for any other ID.
 */
using Lean.Localization;

public class PM_10002 : PilotMono, IAdd, IAddAUnit
{
    protected override void OnInitSay()
    {
        Say("PilotMono/10002/Init_1", "PilotMono/10002/Init_2");
    }

    protected override void WaitNoInput()
    {
        Say("PilotMono/10002/Idle_1", "PilotMono/10002/Idle_2", "PilotMono/10002/Idle_3");
    }

    public void OnAdd(ItemTreasure itemTreasure)
    {
        if (itemTreasure.treasureID == 2201 || itemTreasure.treasureID == 2007)//自机可能会改
        {
            Say("PilotMono/10002/GetTreasure");
        }
    }

    public void OnAddAUnit(UnitData unitData)
    {
        if (unitData.id == 12008 || unitData.id == 12806 || unitData.id == 22015 || unitData.id == 24002 || unitData.id == 22010)
        {
            Say("PilotMono/10002/GetUnit");
        }
    }
}
