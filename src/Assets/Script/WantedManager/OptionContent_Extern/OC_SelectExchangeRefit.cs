/*
 * Swaps the slot refit lists of two player units, and Check needs at least one refitted unit. Do
 * opens a two-unit panel. Select accepts the first pick and lets a second through only if each
 * unit can take the other's refits, previewing it as a Clone that carries the first pick's list.
 * End performs the swap and refreshes both units.
 */
using System.Collections.Generic;
using Lean.Localization;
using UnityEngine.Events;

/// <summary>
/// 调换强化
/// </summary>
public class OC_SelectExchangeRefit : OptionContent
{
    public override bool Check()
    {
        if (UnitData.GetPlayerSlotRefitedUnitData().Count == 0)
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

        if (selectUnitPanel.selectInputLists.Count == 0)
        {
            return unitData;
        }

        // Both lists are copied, so the preview Clone gets its own list instead of the first
        // pick's list object.
        List<SlotRefitType> targetSlotRefitTypes = new List<SlotRefitType>();
        foreach (var a in selectUnitPanel.selectInputLists[0].slotRefitTypes)
        {
            targetSlotRefitTypes.Add(a);
        }
        List<SlotRefitType> selectSlotRefitTypes = new List<SlotRefitType>();
        foreach (var a in unitData.slotRefitTypes)
        {
            selectSlotRefitTypes.Add(a);
        }

        // Both directions must pass CheckSlotRefitChangeable; if either unit cannot hold the
        // other's refits, the pick is rejected with null.
        if (UnitData.CheckSlotRefitChangeable(unitData, targetSlotRefitTypes) && UnitData.CheckSlotRefitChangeable(selectUnitPanel.selectInputLists[0], selectSlotRefitTypes))
        {
            UnitData newUnitData = UnitData.Clone(unitData);
            newUnitData.slotRefitTypes = targetSlotRefitTypes;
            return newUnitData;
        }
        return null;
    }

    private void End(List<UnitData> unitDatas)
    {
        // Copying A before unitDatas[0] is overwritten keeps A's refits available, and each unit
        // ends with a new list rather than sharing one.
        List<SlotRefitType> slotRefitTypeA = new List<SlotRefitType>();
        foreach (var a in unitDatas[0].slotRefitTypes)
        {
            slotRefitTypeA.Add(a);
        }
        List<SlotRefitType> slotRefitTypeB = new List<SlotRefitType>();
        foreach (var a in unitDatas[1].slotRefitTypes)
        {
            slotRefitTypeB.Add(a);
        }
        unitDatas[0].slotRefitTypes = slotRefitTypeB;
        unitDatas[1].slotRefitTypes  =slotRefitTypeA;

        UnitData.RefreshPlayerUnit(unitDatas[0]);
        UnitData.RefreshPlayerUnit(unitDatas[1]);
    }
}
