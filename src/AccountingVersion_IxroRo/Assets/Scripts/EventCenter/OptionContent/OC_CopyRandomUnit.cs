/*
 * Picks a random unit when the option is set up and names it, in its rarity color, in the option
 * text. Check fails when no unit was found. Do adds a UtilsClass.Clone copy of that unit to the
 * items and names it in the next description.
 */
using System;
using Utils;

/// <summary>
/// 复制随机生物
/// </summary>
public class OC_CopyRandomUnit : OptionContent
{
    UnitData unitData;
    public override void OnOptionInit(ref string des)
    {
        unitData = GetRandomUnit();
        if (unitData == null)
        {
            // Without a unit, the "[order]" placeholder becomes the localized generic "Unit" text,
            // so the description still reads.
            des = des.Replace("[" + order.ToString() + "]", Lean.Localization.LeanLocalization.GetTranslationText("Unit"));
        }
        else
        {
            // Item info is registered only when ReplayceOrder reports that it filled the
            // placeholder.
            if (ReplayceOrder(ref des, Lean.Localization.LeanLocalization.GetTranslationText(unitData.GetData().Name), RareColor.GetColorByRare(unitData.GetData().Rare)))
                SignItemInfo(new ItemUnit(unitData, ItemType.ShipUnit));
        }
    }

    public override bool Check()
    {
        if (unitData == null)
        {
            return false;
        }
        return true;
    }

    public override void Do()
    {
        // The item added is the clone, not unitData itself.
        var unit = UtilsClass.Clone(unitData);
        Singleton<ItemManager>.Instance().AddItem(unit);
        AddNextDesTranslatedRalace(Lean.Localization.LeanLocalization.GetTranslationText(unitData.GetData().Name), RareColor.GetColorByRare(unitData.GetData().Rare));
    }
}
