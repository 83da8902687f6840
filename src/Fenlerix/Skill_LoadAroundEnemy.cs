/*
 * When a unit for which IsSameFlag is false receives power that came from a hand power controller,
 * each unit with slots around that unit gets 1 purple energy. The preview method repeats the same
 * checks with LoadEnergyPreview and no text.
 */
using UnityEngine;
using UnityEngine.Events;

public class Skill_LoadAroundEnemy : ShipUnitSkill, IPowerLoadedAfter
{
	public void OnPowerLoadedAfter(PowerData powerData)
	{
		if (!IsSameFlag(powerData.shipUnitController))
		{
			// Loads with no source, or with a source that has no powerController, do not trigger.
			if (powerData.from != null)
			{
				if (powerData.from.powerController != null)
				{
                    // ShipUnitTag.NoLimit is passed, so neighbours are not filtered by tag here.
                    // Only the slot check below applies.
                    foreach (ShipUnitController item in GetTargetAroundUnits(powerData.shipUnitController, ShipUnitTag.NoLimit))
                    {
                        if (item.unitSlots.Count>0)
                        {
                            item.LoadEnergy(new EnergyData(1,PowerColor.Purple));
                        }
                    }                    
                    // The text shows once per triggering load, not once per neighbour.
                    SkillTextFlow();
				}
			}
		}
	}

    public void OnPowerLoadedAfterPreview(PowerData powerData)
    {
		if (!IsSameFlag(powerData.shipUnitController))
		{
			if (powerData.from != null)
			{
				if (powerData.from.powerController != null)
				{
                    foreach (ShipUnitController item in GetTargetAroundUnits(powerData.shipUnitController, ShipUnitTag.NoLimit))
                    {
                        if (item.unitSlots.Count > 0)
                        {
                            item.LoadEnergyPreview(new EnergyData(1, PowerColor.Purple));
                        }
                    }
				}
			}
		}
	}
}
