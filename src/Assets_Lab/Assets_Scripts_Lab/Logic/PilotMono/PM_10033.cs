/*
 * Speaks pilot lines at init, when idle, on every reOver event and when treasure 5026 is added.
 * The reOver listener lives between InitNormalSkill and RemoveNormalSkill.
 */
using UnityEngine;
using UnityEngine.Events;

public class PM_10033 : PilotMono,IAdd
{
    protected override void OnInitSay()
    {
        Say("PilotMono/10033/Init_1", "PilotMono/10033/Init_2");
    }

    protected override void WaitNoInput()
    {
        Say("PilotMono/10033/Idle_1", "PilotMono/10033/Idle_2", "PilotMono/10033/Idle_3");
    }
    public override void InitNormalSkill()
    {
        base.InitNormalSkill();
        Singleton<EventCenter>.Instance().AddEventListener(EventName.reOver, ReOver);
    }
    public override void RemoveNormalSkill()
    {
        base.RemoveNormalSkill();
        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.reOver, ReOver);
    }
    void ReOver()
    {
        // Has no condition, so every reOver event speaks.
        Say("PilotMono/10033/Re_1", "PilotMono/10033/Re_2", "PilotMono/10033/Re_3");
    }
    public void OnAdd(ItemTreasure itemTreasure)
    {
        // Any other treasure ID is ignored.
        if (itemTreasure.treasureID == 5026)
        {
            Say("PilotMono/10033/GetTreasure");
        }
    }
}
