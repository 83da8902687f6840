/*
 * When power is loaded into this unit itself, each unit on the ship's center gets two LoadEnergy
 * calls, each with an EnergyData of the loaded power. For a load of 3, every center unit receives
 * two loads of 3. The range view shows only the center units that have at least one slot.
 */
using UnityEngine;
/// <summary>
/// 核心充能传导
/// </summary>
/// 附加上此技能的单位
public class Skill_CenterLoadDouble : ShipUnitSkill, IPowerLoaded, IRangeEffectUnit
{
    public void OnPowerLoaded(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController)
        {
            return;
        }
        // The loop variable shadows the field; the owner check above uses the field before the
        // loop starts.
        foreach (ShipUnitController shipUnitController in GetShipCenterUnit())
        {
            shipUnitController.LoadEnergy(new EnergyData(powerData.power));
            shipUnitController.LoadEnergy(new EnergyData(powerData.power));
        }
        SkillTextFlow();
    }

    public void OnPowerLoadedPreview(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController)
        {
            return;
        }
        foreach (ShipUnitController shipUnitController in GetShipCenterUnit())
        {
            shipUnitController.LoadEnergyPreview(new EnergyData(powerData.power));
            shipUnitController.LoadEnergyPreview(new EnergyData(powerData.power));
        }
    }

    public void OnRangeEffectUnit(System.Action<ShipUnitController> action)
    {
        foreach (ShipUnitController item in GetShipCenterUnit())
        {
            if (item.unitSlots.Count > 0)
            {
                action.Invoke(item);
            }
        }
    }
}
