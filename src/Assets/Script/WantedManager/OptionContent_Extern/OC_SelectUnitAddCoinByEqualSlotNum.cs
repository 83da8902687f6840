/*
 * Offers an option that is usable only if some player unit has exactly args[0] slot rares. Doing
 * it opens a panel to pick one unit; a match pays args[1] coins, otherwise jumpID advances.
 */
using System.Collections.Generic;
using Lean.Localization;
using Utils;

/// <summary>
/// 选择对于强化数获得金钱
/// </summary>
public class OC_SelectUnitAddCoinByEqualSlotNum : OptionContent
{
    public override bool Check()
    {
        foreach (var a in UnitData.GetPlayerUnits())
        {
            if (UnitData.GetSlotsRares(a).Count == args[0])
            {
                return true;
            }
        }

        return false;
    }

    public override void Do()
    {
        // Marks the option as waiting while the panel is open.
        option.isHangUp = true;
        UIManager.Instance().ShowPanel<SelectUnitPanel>(FilePath.selectUnitPanel, UI_Layer.Middle, (panel) =>
        {
            panel.Init(null, End, ToEventOver, ToEventCancel, option.des, 1);
        });
    }

    private void End(List<UnitData> unitDatas)
    {
        // Only the first selected unit is checked; the panel is opened with 1 as its last
        // argument.
        var slotsRare = UnitData.GetSlotsRares(unitDatas[0]).Count;
        if (slotsRare == args[0])
        {
            WantedManager.Instance().wantedProcess.AddCoin(args[1]);
            AddNextDesTranslatedRalace(LeanLocalization.GetTranslationText(unitDatas[0].GetData().Name), RareColor.GetColorByRare(unitDatas[0].GetData().Rare));
        }
        else
        {
            // The unit's translated name and rarity color are added on both branches.
            AddNextDesTranslatedRalace(LeanLocalization.GetTranslationText(unitDatas[0].GetData().Name), RareColor.GetColorByRare(unitDatas[0].GetData().Rare));
            option.jumpID++;
        }
    }
}
