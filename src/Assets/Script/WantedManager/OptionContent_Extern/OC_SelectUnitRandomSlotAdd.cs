/*
 * Adds a random refit to a chosen unit that passes CheckSlotRefitable. Check resets add to the
 * single value 0 and passes if any player unit is refitable with it. Select reuses that list, so
 * it depends on Check having filled it. SelectOver gives each selected unit a type from
 * RandomRange(0, 3) and appends its name and the refit name.
 */
using System.Collections.Generic;
using Lean.Localization;
using Utils;

public class OC_SelectUnitRandomSlotAdd : OptionContent
{
    private List<int> add = new List<int>();
    private SelectUnitPanel selectUnitPanel;
    public override bool Check()
    {
        // The list is cleared first, so repeated Check calls keep exactly one entry.
        add.Clear();
        add.Add(0);
        foreach (var a in UnitData.GetPlayerUnits())
        {
            if (UnitData.CheckSlotRefitable(a, add))
            {
                return true;
            }
        }
        return false;
    }

    public override void Do()
    {
        option.isHangUp = true;
        UIManager.Instance().ShowPanel<SelectUnitPanel>(FilePath.selectUnitPanel, UI_Layer.Middle, (panel) =>
        {
            panel.Init(Select, SelectOver, ToEventOver, ToEventCancel, option.des, 1);
            selectUnitPanel = panel;
        });
    }

    private UnitData Select(UnitData unitData)
    {
        if (UnitData.CheckSlotRefitable(unitData, add))
        {
            return unitData;
        }
        return null;
    }

    private void SelectOver(List<UnitData> unitDatas)
    {
        foreach (var unit in unitDatas)
        {
            int i = UtilsClass.RandomRange(0, 3);
            UnitData.AddSlotRefit(unit, (SlotRefitType)i);
            AddNextDesTranslatedRalace(LeanLocalization.GetTranslationText(unit.GetData().Name), RareColor.GetColorByRare(unit.GetData().Rare));
            AddNextDesTranslatedRalace(LeanLocalization.GetTranslationText(UnitData.GetRefitString((SlotRefitType)i)));
        }
    }
}
