/*
 * Upgrades several random units at once, with the count taken from args[0]. Init draws the units,
 * fills one placeholder per unit and signs before-and-after items for each. Do upgrades them in
 * list order and passes each name on. A null draw hides the option and makes Check fail.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Lean.Localization;

public class OC_UpgradeRandomUnits : OptionContent
{
    private List<UnitData> unitDatas;

    public override void OnOptionInit(ref string des)
    {
        unitDatas = GetRandomUpgradeableUnits(args[0]);

        if (unitDatas == null)
        {
            option.isHide = true;
            return;
        }

        for (int i = 0; i < unitDatas.Count; i++)
        {
            // Placeholders are numbered per unit; with order 1 and two units, "[1-0]" and "[1-1]"
            // are replaced.
            if (Replayce(ref des, "[" + order + "-" + i + "]", LeanLocalization.GetTranslationText(unitDatas[i].GetData().Name), RareColor.GetColorByRare(unitDatas[i].GetData().Rare)))
            {
                SignItemInfo(new ItemUnit(unitDatas[i], ItemType.ShipUnit));
                SignItemInfo(new ItemUnit(UnitData.CloneUp(unitDatas[i]), ItemType.ShipUnit));
            }
		}
    }

    public override bool Check()
    {
        if(unitDatas == null)
        {
            return false;
        }

        return true;
    }

    public override void Do()
    {
        for (int i = 0; i < unitDatas.Count; i++)
        {
            // Names are passed on in the same order as the upgrades.
            UnitData.UpgradePlayerUnit(unitDatas[i]);
            AddNextDesTranslatedRalace(LeanLocalization.GetTranslationText(unitDatas[i].GetData().Name), RareColor.GetColorByRare(unitDatas[i].GetData().Rare));
        }
    }
}
