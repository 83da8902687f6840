/*
 * Grants args[0] extra power when its own unit is loaded with power of value 1, or with power from
 * an energy recorded as value 1 when its load was tried, and grants it again separately when the
 * loaded power is purple. OnTryLoadPower records those energies in energyDatas, so a load whose
 * power differs from 1 still counts if its source was recorded; preview records go to a second
 * list that OnPreviewEnd clears.
 */
using System.Collections.Generic;

public class Skill_OneOrPupleCannon : ShipUnitSkill, IPowerLoaded, ITryLoadPower, IPreviewEnd
{
    /// <summary>
    /// 当前回合装入的能量
    /// </summary>
    List<EnergyData> energyDatas = new List<EnergyData>();

    /// <summary>
    /// 预览的能量
    /// </summary>
    List<EnergyData> energyDatasPreview = new List<EnergyData>();

    public void OnPowerLoaded(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController) return;

        // Example: a purple power of 1 passes both checks and loads args[0] twice; a non-purple 2
        // from an unrecorded energy loads nothing.
        if (powerData.power == 1 || energyDatas.Contains(powerData.from))
        {
            shipUnitController.LoadPower(new PowerData(PowerDataType.PowerExtra, args[0]));
            SkillTextFlow();
        }
        if (powerData.powerColor == PowerColor.Purple)
        {
            shipUnitController.LoadPower(new PowerData(PowerDataType.PowerExtra, args[0]));
            SkillTextFlow();
        }
    }

    public void OnPowerLoadedPreview(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController) return;

        if (powerData.power == 1 || energyDatasPreview.Contains(powerData.from))
        {
            shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra, args[0]));
        }
        if (powerData.powerColor == PowerColor.Purple)
        {
            shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra, args[0]));
        }
    }

    /// <summary>
    /// Only the preview list is cleared, so each preview starts with no recorded energies while
    /// energyDatas keeps its entries.
    /// </summary>
    public void OnPreviewEnd()
    {
        energyDatasPreview.Clear();
    }

    public void OnTryLoadPower(EnergyData energyData, ShipUnitController shipUnitController)
    {
        if (shipUnitController != this.shipUnitController)
        {
            return;
        }

        // Only value-1 energies are recorded, matching the power == 1 test in the load handlers.
        if (energyData.power != 1)
        {
            return;
        }

        energyDatas.Add(energyData);
    }

    public void OnTryLoadPowerPreview(EnergyData energyData, ShipUnitController shipUnitController)
    {
        if (shipUnitController != this.shipUnitController)
        {
            return;
        }

        if (energyData.power != 1)
        {
            return;
        }

        energyDatasPreview.Add(energyData);
    }
}
