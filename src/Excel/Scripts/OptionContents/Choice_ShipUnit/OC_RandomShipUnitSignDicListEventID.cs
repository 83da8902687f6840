/*
 * Shows a ship unit that is chosen once per key args[0] and stored as its ID and level. Later
 * inits under the same key rebuild that unit from the pool instead of rolling again. The rarity
 * and unit limits therefore shift one place right and start at args[1]. Do only appends the unit's
 * name and rarity color to the next description.
 */
using Lean.Localization;
using Tool.Database;

using UnityEngine;

public class OC_RandomShipUnitSignDicListEventID : OptionContent
{
    UnitData unitData;
    public override void OnOptionInit(ref string des)
    {

        //通过EventID判断
        //规避之前弃牌存储类UnitData的问题

        var list = GetDicListValue(args[0]);

        // A null list means nothing is stored under args[0] yet, so a fresh unit is rolled.
        if (list == null)
        {

            if (args.Length == 4)
            {
                unitData = RandomTypes.RandomByShipUnitByRandomType((RandomRareLimit)args[1], (RandomUnitLimit)args[2], args[3]);
            }
            else if (args.Length == 3)
            {
                unitData = RandomTypes.RandomByShipUnitByRandomType((RandomRareLimit)args[1], (RandomUnitLimit)args[2], 0);
            }
            else if (args.Length == 2)
            {
                unitData = RandomTypes.RandomByShipUnitByRandomType((RandomRareLimit)args[1], RandomUnitLimit.Null, 0);
            }
            else if (args.Length == 1)
            {
                unitData = RandomTypes.RandomByShipUnitByRandomType(RandomRareLimit.Null, RandomUnitLimit.Null, 0);
            }


            if (unitData == null)
            {
                option.isHide = true;
                return;
            }

            // ID must be stored before Lv, because the reload branch reads list[0] as the ID and
            // list[1] as the level.
            SetDicListValue(args[0], unitData.GetData().ID);
            SetDicListValue(args[0], unitData.GetData().Lv);


        }
        else
        {
            // Rebuilds the unit from the stored pair. A null result still hides the option below.
            unitData = UnitData.GetUnitDataFromPool(list[0], list[1]);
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
        AddNextDesTranslatedRalace(LeanLocalization.GetTranslationText(unitData.GetData().Name), RareColor.GetColorByRare(unitData.GetData().Rare));

    }
}
