/*
 * When the unit is fully loaded, it swaps amounts and colors between its first two slots: slot 0's
 * amount is created in slot 1's color, and the reverse. Example: 3 Blue and 5 Purple give 3 Purple
 * and 5 Blue. The skill reads unitSlots[0] and unitSlots[1], so the unit needs at least two slots.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// 交换颜色结算
/// </summary>
public class Skill_ExchangeColor : ShipUnitSkill, ILoadFull
{
    public void OnLoadFull()
    {
        PowerData p1 = shipUnitController.unitSlots[0].powerData;
        PowerData p2 = shipUnitController.unitSlots[1].powerData;
        CreatePower(p1.power, p2.powerColor);
        CreatePower(p2.power, p1.powerColor);
        SkillTextFlow();
    }
    public void OnLoadFullPreview()
    {
        // For each slot, the preview prefers the real power data and falls back to the previewed
        // data, so slots that are only filled in preview still count.
        PowerData p1 = null;
        PowerData p2 = null;
        if (shipUnitController.unitSlots[0].powerData != null)
        {
            p1 = shipUnitController.unitSlots[0].powerData;
        }
        else if (shipUnitController.unitSlots[0].powerDataPreview != null)
        {
            p1 = shipUnitController.unitSlots[0].powerDataPreview;
        }

        if (shipUnitController.unitSlots[1].powerData != null)
        {
            p2 = shipUnitController.unitSlots[1].powerData;
        }
        else if (shipUnitController.unitSlots[1].powerDataPreview != null)
        {
            p2 = shipUnitController.unitSlots[1].powerDataPreview;
        }
        CreatePowerPreview(p1.power, p2.powerColor);
        CreatePowerPreview(p2.power, p1.powerColor);
    }
}
