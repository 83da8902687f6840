/*
 * Asks for a unit of rarity args[0] and branches on whether the picked one matches. OnOptionInit
 * draws a random ship unit using as many of args[1..3] as exist. With none drawn, the option is
 * hidden; otherwise the unit's name goes into the description and item info is attached when that
 * succeeds. Do opens an unfiltered one-unit panel, and End raises jumpID on a mismatch.
 */
using System.Collections.Generic;
using Lean.Localization;

/// <summary>
/// 选择擁有某稀有度的单位  //最后两参数决定随机的限制条件
/// </summary>
public class OC_SelectUnitByRare : OptionContent
{
    private UnitData unitData;
    public override bool Check()
    {
        foreach (var a in UnitData.GetPlayerUnits())
        {
            if (a.GetData().Rare == args[0])
            {
                return true;
            }
        }
        return false;
    }

    public override void OnOptionInit(ref string des)
    {
        // Four args pass args[1], args[2] and args[3], three pass the first two, and two pass only
        // args[1]. Any other length uses the overload with no arguments.
        if (args.Length == 4)
        {
            unitData = RandomTypes.RandomByShipUnitByRandomType((RandomRareLimit)args[1], (RandomUnitLimit)args[2], args[3]);
        }
        else if (args.Length == 3)
        {
            unitData = RandomTypes.RandomByShipUnitByRandomType((RandomRareLimit)args[1], (RandomUnitLimit)args[2]);
        }
        else if (args.Length == 2)
        {
            unitData = RandomTypes.RandomByShipUnitByRandomType((RandomRareLimit)args[1]);
        }
        else
        {
            unitData = RandomTypes.RandomByShipUnitByRandomType();
        }

        if (unitData == null)
        {
            option.isHide = true;
            return;
        }

        if (ReplayceOrder(ref des, LeanLocalization.GetTranslationText(unitData.GetData().Name), RareColor.GetColorByRare(unitData.GetData().Rare)))
        {
            SignItemInfo(new ItemUnit(unitData, ItemType.ShipUnit));
        }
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
        // Both branches append the same name, and a unit of another rarity also raises jumpID by
        // one.
        if (unitDatas[0].GetData().Rare == args[0])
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
