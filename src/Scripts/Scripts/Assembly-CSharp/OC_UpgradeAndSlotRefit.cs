/*
 * Lets the player pick a unit to raise by one level while adding the slot refits listed in args.
 * Check passes only if some upgradeable unit accepts those refits. Do holds the event and opens
 * the unit change panel with Change as the converter, passing 1 where the other upgrade options
 * pass the upgrade limit.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Lean.Localization;

public class OC_UpgradeAndSlotRefit : OptionContent
{
    public override bool Check()
    {
        List<UnitData> unitDatas = UnitData.GetUpgradeableUnitData();

        if (unitDatas.Count == 0)
        {
            return false;
        }

        List<int> refits = args.ToList();

        foreach (UnitData unitData in unitDatas)
		{
            if (UnitData.CheckSlotRefitable(unitData, refits))
            {
                return true;
            }
        }

        return false;
    }

    public override void Do()
    {
        option.isHangUp = true;
        Singleton<UIManager>.Instance().ShowPanel<ChangeUnitPanel>(FilePath.changeUnitPanel, UI_Layer.Middle, (panel) =>
        {
            panel.Init(Change, ToEventOver, ToEventCancel, option.des, 1);
        });
    }

    /// <summary>
    /// Returns null if the cloned unit cannot level up or if the original cannot take the refits.
    /// Otherwise it returns the levelled clone with the refits added.
    /// </summary>
    UnitData Change(UnitData unitData)
    {
        UnitData target = UnitData.Clone(unitData);
        if (!target.LvUp())
        {
            return null;
        }
        List<int> refits = args.ToList();

        // The refit check is run on the original unit, not on the levelled clone.
        if (UnitData.CheckSlotRefitable(unitData, refits))
		{
            target.CloneSlotRefitsAndAdd(refits);
            return target;
        }

        return null;
    }
}
