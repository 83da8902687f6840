/*
 * Counts added units until args[0] is reached. The unit that reaches it gets a SubEquiptLimit
 * refit, and talent.trigger is latched so no later unit is counted or refitted.
 */
using UnityEngine;

public class TA_UnitRefitLoadLimitByNum : TalentSkill, IAddAUnit
{
    public override void Init(ShipData shipData, Talent talent, Tool.Database.DataTalent dataTalent)
    {
        base.Init(shipData, talent, dataTalent);
        count.Value = 0;
        countLimit.Value = args[0];
        SignProcessText();
    }

    public void OnAddAUnit(UnitData unitData)
    {
        if (talent.trigger)
        {
            return;
        }

        count.Value++;

        // With args[0] = 3, the third added unit gets the refit, and it is the only one that does.
        if (count.Value >= args[0])
        {
            talent.trigger = true;
            unitData.slotRefitTypes.Add(SlotRefitType.SubEquiptLimit);
        }

        Blink();
    }
}
