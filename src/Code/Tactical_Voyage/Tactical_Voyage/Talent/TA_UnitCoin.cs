/*
 * Keeps count equal to the number of player units and shows it on the talent slot. It pays args[0]
 * coins when a single add or removal moves the unit total onto or off a multiple of ten.
 */
using UnityEngine;

public class TA_UnitCoin : TalentSkill, IAddAUnit, IRemoveAUnit
{
    public override void Init(ShipData shipData, Talent talent, Tool.Database.DataTalent dataTalent)
    {
        base.Init(shipData, talent, dataTalent);
        SignProcessText();
        count.Value = UnitData.GetPlayerUnits().Count;
    }

    protected override void ProcessText()
    {
        if (slotResult != null)
        {
            slotResult.processText.text = count.Value.ToString();
        }
    }

    public void OnAddAUnit(UnitData unitData)
    {
        // count still holds the total from before this add, so a value of 9 means this add reaches
        // 10, 20 and so on. For example, 19 -> 20 pays, while 18 -> 19 does not.
        if (count.Value % 10 == 9)
        {
            Singleton<WantedManager>.Instance().wantedProcess.AddCoin(args[0]);
        }

        count.Value = UnitData.GetPlayerUnits().Count;
    }

    public void OnRemoveAUnit(UnitData unitData)
    {
        // Old total 21 -> 20 pays, and so does 11 -> 10. The > 10 test stops 1 -> 0 from paying.
        if (count.Value % 10 == 1 && count.Value > 10)
        {
            Singleton<WantedManager>.Instance().wantedProcess.AddCoin(args[0]);
        }

        count.Value = UnitData.GetPlayerUnits().Count;
    }
}
