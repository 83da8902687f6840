/*
 * Swaps levels between one upgraded and one unupgraded player unit, and Check needs at least one
 * of each. Do opens a two-unit panel. Select filters and previews the second pick against the
 * first. End swaps the two levels and refreshes both units.
 */
using System.Collections.Generic;
using Lean.Localization;
using UnityEngine.Events;

/// <summary>
/// 已升级未升级等级之间进行调换
/// </summary>
public class OC_SelectExchangeLV : OptionContent
{
    public override bool Check()
    {
        if (UnitData.GetPlayerUnitsByUnupgraded().Count == 0 || UnitData.GetPlayerUnitsByUpgraded().Count == 0)
        {
            return false;
        }
        else
        {
            return true;
        }
    }

    public override void Do()
    {
        option.isHangUp = true;
        UIManager.Instance().ShowPanel<SelectUnitPanel>(FilePath.selectUnitPanel, UI_Layer.Middle, (panel) =>
        {
            panel.Init(Select, End, ToEventOver, ToEventCancel, option.des, 2);
        });
    }

    private UnitData Select(UnitData unitData)
    {
        SelectUnitPanel selectUnitPanel = UIManager.Instance().GetPanel<SelectUnitPanel>(FilePath.selectUnitPanel);

        // The first pick is accepted unchanged, and a unit that is already selected is also
        // returned as is.
        if (selectUnitPanel.selectInputLists.Count == 0)
        {
            return unitData;
        }
        if (selectUnitPanel.selectInputLists.Contains(unitData))
        {
            return unitData;
        }

        // A level-1 unit paired with a first pick above level 1 is previewed as a leveled-up
        // Clone, or gives null if LvUp fails.
        if (unitData.lv == 1 && selectUnitPanel.selectInputLists[0].lv > 1)
        {
            UnitData newUnitData = UnitData.Clone(unitData);
            if (!newUnitData.LvUp())
            {
                return null;
            }
            return newUnitData;
        }

        // In the reverse case, a unit above level 1 against a level-1 first pick is previewed
        // leveled down. Two units on the same side of level 1 give null.
        if (unitData.lv > 1 && selectUnitPanel.selectInputLists[0].lv == 1)
        {
            var a = UnitData.Clone(unitData);
            if (!a.LvDown())
            {
                return null;
            }
            return a;
        }
        return null;
    }

    private void End(List<UnitData> unitDatas)
    {
        // Both levels are read before either SetLV, so levels 1 and 3 end as 3 and 1.
        int lvA = unitDatas[0].lv;
        int lvB = unitDatas[1].lv;

        unitDatas[0].SetLV(lvB);
        unitDatas[1].SetLV(lvA);

        UnitData.RefreshPlayerUnit(unitDatas[0]);
        UnitData.RefreshPlayerUnit(unitDatas[1]);
    }
}
