/*
 * Asks for a unit with at least args[0] slot rares, tied to a randomly drawn treasure.
 * OnOptionInit draws the treasure, limited by args[1] only when there are exactly two args. With
 * none drawn, the option is hidden; otherwise the treasure's name goes into the description and
 * item info is attached when that succeeds. Check also fails when there is no treasure.
 */
using System.Collections.Generic;
using Lean.Localization;
using Tool.Database;

/// <summary>
/// 选择对应强化数的单位
/// </summary>
public class OC_SelectUnitBySlotNum : OptionContent
{
    private DataTreasure dataTreasure;
    public override void OnOptionInit(ref string des)
    {
        if (args.Length == 2)
        {
            dataTreasure = RandomTypes.RandomByTreasureByRandomType((RandomRareLimit)args[1]);
        }
        else
        {
            dataTreasure = RandomTypes.RandomByTreasureByRandomType();
        }

        if (dataTreasure == null)
        {
            option.isHide = true;
            return;
        }

        if (ReplayceOrder(ref des, LeanLocalization.GetTranslationText(dataTreasure.Name), RareColor.GetColorByRare(dataTreasure.Rare)))
        {
            SignItemInfo(new ItemTreasure(dataTreasure, ItemType.Treasure));
        }
    }

    public override bool Check()
    {
        if (dataTreasure == null)
        {
            return false;
        }
        foreach (var a in UnitData.GetPlayerUnits())
        {
            if (UnitData.GetSlotsRares(a).Count >= args[0])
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
            panel.Init(null, End, ToEventOver, ToEventCancel, option.des, 1);
        });
    }

    private void End(List<UnitData> unitDatas)
    {
        // With args[0] = 2, a unit with 3 slot rares keeps jumpID, and one with 1 raises it by
        // one; the name is appended either way.
        if (UnitData.GetSlotsRares(unitDatas[0]).Count >= args[0])
        {
            AddNextDesTranslatedRalace(LeanLocalization.GetTranslationText(unitDatas[0].GetData().Name), RareColor.GetColorByRare(unitDatas[0].GetData().Rare));
        }
        else
        {
            AddNextDesTranslatedRalace(LeanLocalization.GetTranslationText(unitDatas[0].GetData().Name), RareColor.GetColorByRare(unitDatas[0].GetData().Rare));
            option.jumpID++;
        }
    }
}
