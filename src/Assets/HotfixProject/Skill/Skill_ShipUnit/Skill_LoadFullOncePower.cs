/*
 * When this unit loads full and its inherited once flag is set, it gains extra power of args[0]
 * and the rarity of its last unit slot goes up by one.
 */
using UnityEngine;

public class Skill_LoadFullOncePower : ShipUnitSkill, ILoadFull
{
    public void OnLoadFull()
    {
        if (!once.Value)
        {
            return;
        }
        shipUnitController.LoadPower(new PowerData(PowerDataType.PowerExtra, args[0]), false);

        // Only the last slot in unitSlots changes, by one rarity step per trigger: rare 2 becomes
        // 3.
        ShipUnitSlot slot = shipUnitController.unitSlots[shipUnitController.unitSlots.Count - 1];
        slot.SetRare(slot.rare + 1);
        SkillTextFlow();
    }

    public void OnLoadFullPreview()
    {
        if (oncePreview.Value == false)
        {
            return;
        }
        shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra, args[0]));

        ShipUnitSlot slot = shipUnitController.unitSlots[shipUnitController.unitSlots.Count - 1];
        // The preview reads the real slot.rare, so it shows one step above the current rarity.
        slot.SetRarePreview(slot.rare + 1);
    }
}
