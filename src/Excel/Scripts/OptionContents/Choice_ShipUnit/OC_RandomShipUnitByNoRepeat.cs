/*
 * Picks a random ship unit and passes the picker the unit IDs already recorded for this event,
 * then records the new pick's id under the same event. The record is made at init rather than in
 * Do, so a unit that is shown but not chosen is stored too.
 */
using Lean.Localization;
using System.Collections.Generic;

using Tool.Database;


public class OC_RandomShipUnitByNoRepeat : OptionContent
{
    UnitData unitData;
    public override void OnOptionInit(ref string des)
    {
        // These IDs were stored by earlier inits of options with this eventID. They are passed as
        // the last argument of every picker call below.
        List<int> lastGetUnit = GetDicListValue(option.eventID);




        if (args.Length == 3)
        {
            unitData = RandomTypes.RandomByShipUnitByRandomType((RandomRareLimit)args[0], (RandomUnitLimit)args[1], args[2], lastGetUnit);
        }
        else if (args.Length == 2)
        {
            unitData = RandomTypes.RandomByShipUnitByRandomType((RandomRareLimit)args[0], (RandomUnitLimit)args[1], 0, lastGetUnit);
        }
        else if (args.Length == 1)
        {
            unitData = RandomTypes.RandomByShipUnitByRandomType((RandomRareLimit)args[0], RandomUnitLimit.Null, 0, lastGetUnit);
        }
        else
        {
            unitData = RandomTypes.RandomByShipUnitByRandomType(RandomRareLimit.Null, RandomUnitLimit.Null, 0, lastGetUnit);
        }



        if (unitData != null)
        {
            // Because the id is recorded here, the next init for this event receives it in
            // lastGetUnit.
            SetDicListValue(option.eventID, unitData.id);
        }
        else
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
        ItemManager.Instance().AddItem(unitData);
    }
}
