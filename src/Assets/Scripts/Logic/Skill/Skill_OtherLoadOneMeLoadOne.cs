/*
 * Loads one purple energy of value 1 into its own unit whenever a different same-flag unit with a
 * different data ID is loaded with power of 1, or with power from an energy noted as value 1 when
 * its load was tried. OnTryLoadPower notes those energies in energyDatas; the preview path uses
 * energyDatasPreview, which OnPreviewEnd clears. OnRangeEffectSelfUnit marks the other units with
 * slots that can trigger it.
 */
using System.Collections.Generic;

public class Skill_OtherLoadOneMeLoadOne : ShipUnitSkill, IPowerLoaded, IRangeEffectSelfUnit, ITryLoadPower, IPreviewEnd
{
    /// <summary>
    /// 当前回合装入的能量
    /// </summary>
    List<EnergyData> energyDatas = new List<EnergyData>();

    /// <summary>
    /// 预览的能量
    /// </summary>
    List<EnergyData> energyDatasPreview = new List<EnergyData>();

    /// <summary>
    /// Covers units with at least one slot whose unitData.id differs from this unit's.
    /// </summary>
    public void OnRangeEffectSelfUnit(System.Action<ShipUnitController> action)
    {
        foreach (var item in GetShipUnits())
        {
            if (item.unitData.id != shipUnitController.unitData.id && item.unitSlots.Count > 0)
            {
                action(item);
            }
        }
    }

    public void OnPowerLoaded(PowerData powerData)
    {
        if (!IsSameFlag(powerData.shipUnitController))
        {
            return;
        }

        if (powerData.shipUnitController == shipUnitController) return;
        // Example: a loaded 2 from an energy noted as 1 passes; a 2 from an energy that was not
        // noted returns here.
        if (powerData.power != 1 && !energyDatas.Contains(powerData.from)) return;
        // Units sharing this unit's data ID never trigger it, which also keeps two such units from
        // triggering each other with the purple energy each loads.
        if (powerData.shipUnitController.unitData.GetData().ID == shipUnitController.unitData.GetData().ID)
        {
            return;
        }
        // The result of LoadEnergy decides whether the skill text shows.
        if (shipUnitController.LoadEnergy(new EnergyData(1, PowerColor.Purple)))
        {
            SkillTextFlow();
        }
    }

    public void OnPowerLoadedPreview(PowerData powerData)
    {
        if (!IsSameFlag(powerData.shipUnitController))
        {
            return;
        }

        if (powerData.shipUnitController == shipUnitController) return;
        if (powerData.power != 1 && !energyDatasPreview.Contains(powerData.from)) return;
        if (powerData.shipUnitController.unitData.GetData().ID == shipUnitController.unitData.GetData().ID)
        {
            return;
        }
        shipUnitController.LoadEnergyPreview(new EnergyData(1, PowerColor.Purple));
    }

    /// <summary>
    /// Uses the same filters as OnPowerLoaded, so only energies from units that could trigger this
    /// skill are noted.
    /// </summary>
    public void OnTryLoadPower(EnergyData energyData, ShipUnitController shipUnitController)
    {
        if (!IsSameFlag(shipUnitController))
        {
            return;
        }
        if (this.shipUnitController == shipUnitController) return;

        if (energyData.power != 1)
        {
            return;
        }
        if (this.shipUnitController.unitData.GetData().ID == shipUnitController.unitData.GetData().ID)
        {
            return;
        }

        energyDatas.Add(energyData);
    }

    public void OnTryLoadPowerPreview(EnergyData energyData, ShipUnitController shipUnitController)
    {
        if (!IsSameFlag(shipUnitController))
        {
            return;
        }
        if (this.shipUnitController == shipUnitController) return;

        if (energyData.power != 1)
        {
            return;
        }
        if (this.shipUnitController.unitData.GetData().ID == shipUnitController.unitData.GetData().ID)
        {
            return;
        }

        energyDatasPreview.Add(energyData);
    }

    public void OnPreviewEnd()
    {
        energyDatasPreview.Clear();
    }
}
