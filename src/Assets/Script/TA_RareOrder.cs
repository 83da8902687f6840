/*
 * Turns off removal from the unit and treasure pools after process init. It also rewrites the
 * three rarity values passed with randomTypesRares so that only one rarity is set, picked by the
 * current big phase. Phase 0 sets only rare_0, phase 1 only rare_1 and phase 2 only rare_2. Any
 * other phase leaves them unchanged. The values are DynamicValue objects, so the code raising the
 * event reads the changed values.
 */
using UnityEngine;
using UnityEngine.Events;

public class TA_RareOrder : TalentSkill, IProcessInitedAfter
{
    public void OnProcessInitedAfter()
    {
        Define.defineValue.removeFromUnitAndTreasurePool = false;
    }

    public override void InitNormalSkill()
    {
        base.InitNormalSkill();

        // The same method reference must be passed in RemoveNormalSkill for the listener to come
        // off.
        Singleton<EventCenter>.Instance().AddEventListener<DynamicValue<int>, DynamicValue<int>, DynamicValue<int>>(EventName.randomTypesRares, OnRandomTypesRares);
    }

    public override void RemoveNormalSkill()
    {
        base.RemoveNormalSkill();

        Singleton<EventCenter>.Instance().RemoveEventListener<DynamicValue<int>, DynamicValue<int>, DynamicValue<int>>(EventName.randomTypesRares, OnRandomTypesRares);
    }

    void OnRandomTypesRares(DynamicValue<int> rare_0, DynamicValue<int> rare_1, DynamicValue<int> rare_2)
    {
        // Before the run process is initialised, the rarities are left as given.
        if (!Singleton<WantedManager>.Instance().wantedProcess.inited)
        {
            return;
        }
        if (Singleton<WantedManager>.Instance().wantedProcess.wantedPhases.currentBigPhase == 0)
        {
            rare_0.Value = 1;
            rare_1.Value = 0;
            rare_2.Value = 0;
        }
        else if (Singleton<WantedManager>.Instance().wantedProcess.wantedPhases.currentBigPhase == 1)
        {
            rare_0.Value = 0;
            rare_1.Value = 1;
            rare_2.Value = 0;
        }
        else if (Singleton<WantedManager>.Instance().wantedProcess.wantedPhases.currentBigPhase == 2)
        {
            rare_0.Value = 0;
            rare_1.Value = 0;
            rare_2.Value = 1;
        }
    }
}
