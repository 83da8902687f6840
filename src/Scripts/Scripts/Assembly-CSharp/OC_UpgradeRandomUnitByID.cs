/*
 * Upgrades one random player unit whose id is among args and that can still be upgraded. Each init
 * rebuilds the candidate list and makes a new pick. Check passes when any candidate exists, and Do
 * upgrades the pick and hands its name on to the next description.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Lean.Localization;
using System.Linq;

public class OC_UpgradeRandomUnitByID : OptionContent
{
    List<UnitData> unitDatas = new List<UnitData>();
    private UnitData target;

    public override void OnOptionInit(ref string des)
    {
        // Cleared on each init, so candidates from an earlier init do not carry over.
        unitDatas.Clear();

        foreach (UnitData unitData in UnitData.GetPlayerUnits())
        {
            if (args.Contains(unitData.id) && UnitData.CheckUpgradeable(unitData))
            {
                unitDatas.Add(unitData);
            }
        }

        target = Utils.UtilsClass.GetRandom(unitDatas);
    }



    public override bool Check()
    {
        if (unitDatas.Count == 0)
        {
            return false;
        }

        return true;
    }

    public override void Do()
    {
        UnitData.UpgradePlayerUnit(target);

        AddNextDesTranslatedRalace(LeanLocalization.GetTranslationText(target.GetData().Name), RareColor.GetColorByRare(target.GetData().Rare));
    }
}
