/*
 * 奖励装备，根据稀有度修改字体并且并且产生悬浮块。同时处理选项奖励
 * 这个是根据动态记录的对象获得,dicList后面为id
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using Tool.Database;
using Lean.Localization;

public class OC_ShipUnitByDicListEventID : OptionContent
{
    /// <summary>
    /// OnOptionInit resolves this unit and Do reuses it, so Do depends on OnOptionInit having run
    /// and found a unit.
    /// </summary>
    private DataShipUnit dataShipUnit;

    /// <summary>
    /// 对剧情文本进行变换，此时进行options的替换
    /// </summary>
    /// <param name="des">当前剧情文本</param>
    public override void OnOptionInit(ref string des)
    {
        // The list stored under args[0] gives the two ids passed to UnitData.GetDataShipUnit.
        // Fewer than two entries, or no matching unit, hides the option.
        List<int> ids = GetDicListValue(args[0]);
        if (ids.Count < 2)
        {
            option.isHide = true;
            return;
        }
        dataShipUnit = UnitData.GetDataShipUnit(ids[0], ids[1]);
        if (dataShipUnit == null)
        {
            option.isHide = true;
            return;
        }

        // Item info is attached only when ReplayceOrder reports that it put the rarity-coloured
        // unit name into the text.
        if (ReplayceOrder(ref des, LeanLocalization.GetTranslationText(dataShipUnit.Name), RareColor.GetColorByRare(dataShipUnit.Rare)))
        {
            SignItemInfo(new ItemUnit(dataShipUnit, ItemType.ShipUnit));
        }
    }

    public override void Do()
    {
        // A new ItemUnit is built from the same unit, and its coloured name goes into the next
        // text.
        ItemManager.Instance().AddItem(new ItemUnit(dataShipUnit, ItemType.ShipUnit));
        AddNextDesTranslatedRalace(LeanLocalization.GetTranslationText(dataShipUnit.Name), RareColor.GetColorByRare(dataShipUnit.Rare));
    }
}
