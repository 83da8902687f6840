/*
 * Lets the player pick two units that have no power slots and adds a clone of one of them, chosen
 * at random, to the items. Check requires two such units, and Do sets isHangUp and opens a
 * two-pick selection panel with Select as the filter and SelectOver as the finish callback.
 */
using System.Collections.Generic;
using Lean.Localization;
using Utils;

/// <summary>
/// 选择两个单位获得一个随机的另一个
/// </summary>
public class OC_SelectTwoUnitRandomOneToOther : OptionContent
{
    public override bool Check()
    {
        List<UnitData> unitDatas = UnitData.GetPlayerUnits();
        int num = 0;
        foreach (var a in unitDatas)
        {
            if (a.GetData().PowerSlot.Length == 0)
            {
                num++;
            }
        }

        // Two are needed because SelectOver reads both selected entries.
        if (num >= 2)
        {
            return true;
        }
        return false;
    }

    public override void Do()
    {
        option.isHangUp = true;
        UIManager.Instance().ShowPanel<SelectUnitPanel>(FilePath.selectUnitPanel, UI_Layer.Middle, (panel) =>
        {
            panel.Init(Select, SelectOver, ToEventOver, ToEventCancel, option.des, 2);
        });

    }

    private UnitData Select(UnitData unitData)
    {
        if (unitData.GetData().PowerSlot.Length == 0)
        {
            return unitData;
        }
        return null;
    }

    private void SelectOver(List<UnitData> unitDatas)
    {
        // A result of zero clones the first pick, and any other result clones the second.
        if (UtilsClass.RandomRange(0, 2) == 0)
        {
            UnitData unitData = UnitData.Clone(unitDatas[0]);
            ItemManager.Instance().AddItem(unitData);
        }
        else
        {
            UnitData unitData = UnitData.Clone(unitDatas[1]);
            ItemManager.Instance().AddItem(unitData);
        }
    }
}
