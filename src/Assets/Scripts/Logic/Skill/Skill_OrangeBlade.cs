/*
 * After purple power from an outside energy loads into its own unit, loads a fresh energy with the
 * same power and color back into the unit. selfCreateEnergy holds each copy, so loading a copy
 * does not spawn another and the repeat happens once.
 */
using System.Collections.Generic;

public class Skill_OrangeBlade : ShipUnitSkill, IPowerLoadedAfter
{
    List<EnergyData> selfCreateEnergy = new List<EnergyData>();

    public void OnPowerLoadedAfter(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController) return;

        if (powerData.from.powerColor != PowerColor.Purple)
        {
            return;
        }

        if (selfCreateEnergy.Contains(powerData.from))
        {
            return;
        }

        // The copy is listed before loading so that, if its load returns here, the check above
        // skips it.
        EnergyData energyData = new EnergyData(powerData.power, powerData.powerColor);
        selfCreateEnergy.Add(energyData);
        if(shipUnitController.LoadEnergy(energyData))
        {
            SkillTextFlow();
        }
    }

    public void OnPowerLoadedAfterPreview(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController) return;

        if (powerData.from.powerColor != PowerColor.Purple)
        {
            return;
        }

        if (selfCreateEnergy.Contains(powerData.from))
        {
            return;
        }

        // Preview copies go into the same list as real ones.
        EnergyData energyData = new EnergyData(powerData.power, powerData.powerColor);
        selfCreateEnergy.Add(energyData);
        shipUnitController.LoadEnergyPreview(energyData);
    }
}
