/*
 * Picks a random upgradeable unit at init, names it in the description and shows it both before
 * and after the upgrade. Do upgrades that unit and passes its name on to the next description.
 * When no unit is found, the placeholder becomes the generic "Unit" text and Check fails.
 */
using UnityEngine;
using UnityEngine.UI;
using Lean.Localization;

public class OC_UpgradeRandomUnit : OptionContent
{
    private UnitData unitData;

    public override void OnOptionInit(ref string des)
    {
        unitData = GetRandomUpgradeableUnit();

        if (unitData == null)
        {
            // The placeholder has the form "[order]", so order 2 replaces "[2]".
            des = des.Replace("[" + order + "]", LeanLocalization.GetTranslationText("Unit"));
        }
        else
        {
            if (ReplayceOrder(ref des, LeanLocalization.GetTranslationText(unitData.GetData().Name), RareColor.GetColorByRare(unitData.GetData().Rare)))
            {
                // Items are signed as a pair: the current unit first, then the result of CloneUp.
                SignItemInfo(new ItemUnit(unitData, ItemType.ShipUnit));
                SignItemInfo(new ItemUnit(UnitData.CloneUp(unitData), ItemType.ShipUnit));
            }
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
