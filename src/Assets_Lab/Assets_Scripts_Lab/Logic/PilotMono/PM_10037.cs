/*
 * Speaks pilot lines at init, when idle, and on an int result sent on the event named pilotmono_
 * plus 10037. The result chooses one of three line sets: -1, a fixed list of IDs, or anything
 * else.
 */
using UnityEngine;
using UnityEngine.Events;

public class PM_10037 : PilotMono
{
    protected override void OnInitSay()
    {
        Say("PilotMono/10037/Init_1", "PilotMono/10037/Init_2");
    }

    protected override void WaitNoInput()
    {
        Say("PilotMono/10037/Idle_1", "PilotMono/10037/Idle_2", "PilotMono/10037/Idle_3");
    }
    public override void InitNormalSkill()
    {
        base.InitNormalSkill();
        Singleton<EventCenter>.Instance().AddEventListener<int>(EventName.pilotmono_ + 10037, EventResult);
    }
    public override void RemoveNormalSkill()
    {
        base.RemoveNormalSkill();
        Singleton<EventCenter>.Instance().RemoveEventListener<int>(EventName.pilotmono_ + 10037, EventResult);
    }
    void EventResult(int result)
    {
        // -1 gives the fail lines. For example, 80812 is in the listed set and gives GetUnit_1,
        // while 80810 falls through to the last branch.
        if (result == -1)
        {
            Say("PilotMono/10037/GetUnitFail_1", "PilotMono/10037/GetUnitFail_2");
        }
        else if (result == 80009 || result == 80812 || result == 80813 || result == 80815 || result == 80816 || result == 80817 || result == 80818 || result == 80820)
        {
            Say("PilotMono/10037/GetUnit_1");
        }
        else
        {
            Say("PilotMono/10037/GetUnit_2", "PilotMono/10037/GetUnit_3");
        }
    }
}
