/*
 * Upgrades a random unit while skipping units already recorded under this event's ID. Init draws
 * an upgradeable unit that is not in that list, records its id, names it in the description and
 * shows it before and after the upgrade. If no unit is left, the option is hidden. Do upgrades the
 * drawn unit.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Lean.Localization;

public class OC_UpgradeRandomUnitNoRepeat : OptionContent
{
    private UnitData unitData;

    public override void OnOptionInit(ref string des)
    {
        // Holds IDs stored by earlier inits of the same event; for example, if 5 and 9 are listed,
        // neither unit can be drawn.
        List<int> exceptIDs = GetDicListValue(option.eventID);

        unitData = GetRandomUpgradeableUnit(exceptIDs);

        if (unitData != null)
        {
            // The id is recorded at init rather than in Do, so a unit that was offered once is
            // excluded next time even if this option was not chosen.
            SetDicListValue(option.eventID, unitData.id);

            if (ReplayceOrder(ref des, LeanLocalization.GetTranslationText(unitData.GetData().Name), RareColor.GetColorByRare(unitData.GetData().Rare)))
            {
                SignItemInfo(new ItemUnit(unitData, ItemType.ShipUnit));
                SignItemInfo(new ItemUnit(UnitData.CloneUp(unitData), ItemType.ShipUnit));
            }
        }
        else
        {
            option.isHide = true;
            return;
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
        UnitData.UpgradePlayerUnit(unitData);

        AddNextDesTranslatedRalace(LeanLocalization.GetTranslationText(unitData.GetData().Name), RareColor.GetColorByRare(unitData.GetData().Rare));
    }
}
