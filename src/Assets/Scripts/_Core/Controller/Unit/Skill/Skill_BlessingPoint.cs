/// <summary>
/// 祝福之点
/// </summary>
public class Skill_BlessingPoint : ShipUnitSkill, ICreatedPowerByUnit, IRangeEffectUnit
{
    public void OnCreatedPowerByUnit(EnergyData energyData, ShipUnitController shipUnitController)
    {
        //核心
        if (this.shipUnitController.unitData.lv == 2)
        {
            energyData.power += 1;
            SkillTextFlow();
        }
        else if (IsAround(this.shipUnitController, shipUnitController))
        {
            energyData.power += 1;
            SkillTextFlow();
        }
    }

    public void OnCreatedPowerByUnitPreview(EnergyDataPreview energyDataPreview, ShipUnitController shipUnitController)
    {
        // Powers that the preview does not show are left unchanged.
        if (!energyDataPreview.showPower)
        {
            return;
        }
        //核心
        if (this.shipUnitController.unitData.lv == 2)
        {
            energyDataPreview.power += 1;
        }
        else if (IsAround(this.shipUnitController, shipUnitController))
        {
            energyDataPreview.power += 1;
        }
    }

    public void OnRangeEffectUnit(System.Action<ShipUnitController> action)
    {
        GetAroundUnitsAction(delegate (ShipUnitController unit)
        {
            action.Invoke(unit);
        }, ShipUnitTag.NoLimit);
    }
}
