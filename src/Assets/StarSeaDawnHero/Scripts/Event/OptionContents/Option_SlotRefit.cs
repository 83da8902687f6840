/*
 * Event option contents that change the refit slots on the player's ship units. Each class pairs a
 * Check, which scans the player's units for at least one candidate, with a Do, which flags the
 * option as hung up and opens a unit panel with callbacks. ChangeUnitPanel variants pass a Change
 * callback that returns a refitted clone, or null to reject the unit. SelectUnitPanel variants
 * pass a filter and a SelectOver callback that change the chosen units in place and then refresh
 * them. The inherited args array carries refit type ids, except in OC_SlotRefitByRare, where
 * args[0] is the required rarity.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// 说明：属性增加未知
/// </summary>
public class OC_SlotRefit : OptionContent
{
    /// <summary>
    /// Returns true at the first player unit that UnitData.CheckSlotRefitable accepts for all the
    /// ids in args, so the option shows only when some unit can take it.
    /// </summary>
    public override bool Check()
    {
        List<int> args = this.args.ToList();

        foreach (UnitData unit in UnitData.GetPlayerUnits())
        {
            if (UnitData.CheckSlotRefitable(unit, args))
            {
                return true;
            }
        }

        return false;
    }

    public override void Do()
    {
        // The option stays hung up while the panel is open; ToEventOver and ToEventCancel are
        // handed to the panel so it can end or cancel the event.
        option.isHangUp = true;
        Singleton<UIManager>.Instance().ShowPanel<ChangeUnitPanel>(FilePath.changeUnitPanel, UI_Layer.Middle, (panel) =>
        {
            List<SlotRefitType> refitTypes = new List<SlotRefitType>();
            for (int i = 0; i < args.Length; i++)
            {
                refitTypes.Add((SlotRefitType)args[i]);
            }
            panel.Init(Change, ToEventOver, ToEventCancel, option.des);

        }, false);
    }

    /// <summary>
    /// Applies the refits to a clone, not to the passed unit; null tells the panel that this unit
    /// cannot take the args refits.
    /// </summary>
    private UnitData Change(UnitData unitData)
    {
        List<int> refitTypes = args.ToList();

        if (UnitData.CheckSlotRefitable(unitData,refitTypes))
        {
            UnitData returnUnit = UnitData.Clone(unitData);

            returnUnit.CloneSlotRefitsAndAdd(refitTypes);

            return returnUnit;
        }

        return null;
    }
}

/// <summary>
/// args[0] is a rarity and the rest are refit ids; for example, args {3, 5, 7} accepts only units
/// with Rare 3 and applies refits 5 and 7.
/// </summary>
public class OC_SlotRefitByRare : OptionContent
{
    public override bool Check()
    {
        List<int> refitTypes = args.ToList();
        // ToList makes a copy, so dropping the rarity here leaves args intact and only refit ids
        // reach the check.
        refitTypes.RemoveAt(0);

        foreach (UnitData unit in UnitData.GetPlayerUnits())
        {
            // These two ifs are nested without braces, so a unit counts only when both the rarity
            // matches and the refits fit.
            if (unit.GetData().Rare == args[0])
            if (UnitData.CheckSlotRefitable(unit, refitTypes))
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
            List<SlotRefitType> refitTypes = new List<SlotRefitType>();
            for (int i = 1; i < args.Length; i++)
            {
                refitTypes.Add((SlotRefitType)args[i]);
            }
            panel.Init(Change, ToEventOver, ToEventCancel, option.des);

        }, false);
    }

    private UnitData Change(UnitData unitData)
    {
        // A wrong rarity is rejected before any refit check or clone.
        if(unitData.GetData().Rare != args[0])
        {
            return null;
        }

        List<int> refitTypes = new List<int>();
        for (int i = 1; i < args.Length; i++)
        {
            refitTypes.Add(args[i]);

        }


        if (UnitData.CheckSlotRefitable(unitData,refitTypes))
        {
            UnitData returnUnit = UnitData.Clone(unitData);

            returnUnit.CloneSlotRefitsAndAdd(refitTypes);

            return returnUnit;
        }

        return null;
    }
}

public class OC_SlotRefitRandomGood : OptionContent
{
    public override bool Check()
    {
        List<UnitData> units = UnitData.GetPlayerUnits();

        foreach (UnitData unit in units)
        {
            // Only units whose data has at least one PowerSlot are candidates, and OnSelect uses
            // the same rule.
            if (unit.GetData().PowerSlot.Length != 0)
            {
                return true;
            }

        }

        return false;
    }

    public override void Do()
    {
        option.isHangUp = true;
        Singleton<UIManager>.Instance().ShowPanel<SelectUnitPanel>(FilePath.selectUnitPanel, UI_Layer.Middle, (panel) =>
        {
            //随机给1个船只增加一个最好品质的改造
            panel.Init(OnSelect, SelectOver, ToEventOver, ToEventCancel, option.des,1,true);

        }, false);
    }

    private UnitData OnSelect(UnitData unitData)
    {
        if (unitData.GetData().PowerSlot.Length != 0)
        {
            return unitData;
        }
        return null;

    }

    private void SelectOver(List<UnitData> unitDatas)
    {
        foreach(UnitData unitData in unitDatas)
        {
            // Each selected unit is changed in place and then passed to RefreshPlayerUnit, so the
            // player's stored unit picks up the new refits.
            UnitData.UnitGetGoodRefits(unitData);
            UnitData.RefreshPlayerUnit(unitData);
        }
    }
}

public class OC_SlotRefitTwoChangeSlotAddLoadLimit : OptionContent
{
    public override bool Check()
    {
        List<UnitData> units = UnitData.GetPlayerUnits();

        int count = 0;

        foreach (UnitData unit in units)
        {
            if (unit.GetData().PowerSlot.Length != 0)
            {
                count++;
            }
        }

        // Two qualifying units are needed because the panel below is opened to pick exactly two.
        if(count >= 2)
        {
            return true;
        }
            return false;
    }

    public override void Do()
    {
        option.isHangUp = true;
        Singleton<UIManager>.Instance().ShowPanel<SelectUnitPanel>(FilePath.selectUnitPanel, UI_Layer.Middle, (panel) =>
        {
            panel.Init(OnSelect, SelectOver, ToEventOver, ToEventCancel, option.des,2,true);

        }, false);
    }

    private UnitData OnSelect(UnitData unitData)
    {
        if (unitData.GetData().PowerSlot.Length != 0)
        {
            return unitData;
        }
        return null;

    }

    private void SelectOver(List<UnitData> unitDatas)
    {
        // Both rarity lists are read before either unit is changed, so each unit receives the
        // other's original slot rarities. Each rarity i becomes refit id i - 1, so rarity 3 adds
        // (SlotRefitType)2. Each unit's list gets ClearSlot, then these refits, then
        // AddEquiptLimit.
        List<int> refit1 = UnitData.GetSlotsRares(unitDatas[0]);
        List<int> refit2 = UnitData.GetSlotsRares(unitDatas[1]);

        unitDatas[0].slotRefitTypes.Add(SlotRefitType.ClearSlot);
        foreach(int i in refit2)
        {
            unitDatas[0].slotRefitTypes.Add((SlotRefitType)(i - 1));
        }
        unitDatas[0].slotRefitTypes.Add(SlotRefitType.AddEquiptLimit);

        unitDatas[1].slotRefitTypes.Add(SlotRefitType.ClearSlot);
        foreach(int i in refit1)
        {
            unitDatas[1].slotRefitTypes.Add((SlotRefitType)(i-1));
        }

        unitDatas[1].slotRefitTypes.Add(SlotRefitType.AddEquiptLimit);



        UnitData.RefreshPlayerUnit(unitDatas[0]);
        UnitData.RefreshPlayerUnit(unitDatas[1]);
    }
}

/// <summary>
/// 复制一个带有最后一个改造的船只(船只数量不受自身影响)
/// </summary>
public class OC_SlotRefit_Duplicate : OptionContent
{
    public override bool Check()
    {
        List<UnitData> units = UnitData.GetPlayerSlotRefitedUnitData();
        if(units.Count == 0)
        {
            return false;
        }
        List<int> temp;
        foreach (UnitData unit in units)
        {
            temp = new List<int>();
            // Only the most recent refit of each refitted unit is tested for whether it can be
            // applied again.
            temp.Add((int)unit.slotRefitTypes[unit.slotRefitTypes.Count - 1]);
            if (UnitData.CheckSlotRefitable(unit, temp))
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
            List<SlotRefitType> refitTypes = new List<SlotRefitType>();

            refitTypes.Add(SlotRefitType.Duplicate);

            panel.Init(Change, ToEventOver, ToEventCancel, option.des);

        }, false);
    }

    private UnitData Change(UnitData unitData)
    {
        // A unit with no refits has no last entry to copy, and indexing Count - 1 would read index
        // -1.
        if(unitData.slotRefitTypes.Count == 0)
        {
            return null;
        }

        List<int> refitTypes = new List<int>();
        // The clone receives one more copy of the unit's last refit only.
        refitTypes.Add((int)unitData.slotRefitTypes[unitData.slotRefitTypes.Count - 1]);

        if (UnitData.CheckSlotRefitable(unitData, refitTypes))
        {
            UnitData returnUnit = UnitData.Clone(unitData);

            returnUnit.CloneSlotRefitsAndAdd(refitTypes);

            return returnUnit;
        }

        return null;
    }
}
